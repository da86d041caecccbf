using UnityEngine;

/// <summary>
/// A checkpoint line, named such as "B1".
/// </summary>
public class PresetLineController : MonoBehaviour
{
    public void SetText(string text)
    {
        GetComponent<TextMesh>().text = text;
    }
}
