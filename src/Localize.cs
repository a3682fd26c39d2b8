/*
 * Sets a uGUI Text to its key's localized string once, at Start. If no Text is assigned, it uses
 * the one on the same object; an empty key leaves the text as it is.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class Localize : MonoBehaviour
{
    public Text uguiText;
    public string key = "";

    private void Start()
    {
        if (string.IsNullOrEmpty(key)) return;
        SetUGUIText();
    }

    private void SetUGUIText()
    {
        if (uguiText == null) uguiText = GetComponent<Text>();
        uguiText.text = LocalizationManager.Instance.GetText(key);
    }
}
