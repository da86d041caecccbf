using UnityEngine;

/// <summary>
/// One screen of the UI (lobby, results, in game, characters, friends): shown and hidden as a whole.
/// </summary>
public class UIGroupController : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public bool IsEnabled()
    {
        return gameObject.activeSelf;
    }
}
