/*
 * Replaces a Text component's content once, in Awake, with the localized string for textID. The
 * original text is kept when the lookup comes back empty or whitespace. The component then removes
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;
public class UITextLanguageUpdate : MonoBehaviour
{
    public string textID;

    private void Awake()
    {
        Text uiText = GetComponent<Text>();
        // Without a Text component it returns early and stays attached.
        if (uiText == null) {
            return;
        }
        string text = GameLanguage.gameTexts.getText(textID);
        if (text.Trim().Length != 0)
        {
            uiText.text = text;
        }
        Destroy(this);
    }
}
