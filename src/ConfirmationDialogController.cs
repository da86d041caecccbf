/*
 * A yes/no dialog: Show sets the message, stores the callback and its arguments, and activates the
 * object; OnYes hides it and calls that callback with them, while OnNo only hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmationDialogController : MonoBehaviour
{
    public delegate void CallbackDelegate(object[] param);

    public Text text;

    private CallbackDelegate onYes;
    private object[] param;

    public void Show(string message, CallbackDelegate onYes, object[] param)
    {
        text.text = message;
        this.onYes = onYes;
        this.param = param;
        gameObject.SetActive(true);
    }

    public void OnYes()
    {
        gameObject.SetActive(false);
        onYes(param);
    }

    public void OnNo()
    {
        gameObject.SetActive(false);
    }
}
