/*
 * Serves as a template: showPopup clones this bubble under the same parent. The clone becomes an
 * emoticon bubble when the text is a known emoticon key, and a text bubble otherwise. Each clone
 * copies its text field into the Text component in its own Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineChatViewBubbleController : MonoBehaviour
{
	public string text;
	public Text content;
	public Image emoticon;
	public Transform textBubble;
	public Transform emoticonBubble;

	void Start() {
		content.text = text;
	}

	public OnlineChatViewBubbleController showPopup(string text) {
		OnlineChatViewBubbleController popup = Instantiate (this, transform.parent, false);
		ChatEmoticonList.Emo emo = ChatEmoticonList.getEmoticon (text);
		// Only an exact key match counts, so a key mixed with other words shows as plain text.
		if (emo != null) {
			if (popup.emoticon != null) {
				popup.emoticon.sprite = emo.getImage ();
			}

			if (popup.textBubble != null) {
				popup.textBubble.gameObject.SetActive (false);
			}

			if (popup.emoticonBubble != null) {
				popup.emoticonBubble.gameObject.SetActive (true);
			}
		} else {
			// Stored rather than written to content, because the clone's Start copies it over once
			// the clone is active.
			popup.text = text;

			if (textBubble != null) {
				popup.textBubble.gameObject.SetActive (true);
			}

			if (popup.emoticonBubble != null) {
				popup.emoticonBubble.gameObject.SetActive (false);
			}
		}

		popup.gameObject.SetActive (true);
		return popup;
	}
}
