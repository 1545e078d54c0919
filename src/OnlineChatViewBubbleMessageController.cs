/*
 * Keeps one bubble per side: each new message fires the previous bubble's "hide" animator trigger.
 * It then clones the left or the right template, chosen by this object's world x position.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineChatViewBubbleMessageController : MonoBehaviour
{
	public OnlineChatViewBubbleController prefabRight;
	public OnlineChatViewBubbleController prefabLeft;

	/// <summary>
	/// Only the latest bubble is tracked, so only it receives the hide trigger.
	/// </summary>
	private OnlineChatViewBubbleController oldMessage;

	void Start() {

	}

	public void showMessage(string str) {
		if (oldMessage != null) {
			oldMessage.GetComponent<Animator> ().SetTrigger ("hide");
			oldMessage = null;
		}
		
		if (transform.position.x >= 0f) {
			oldMessage = prefabLeft.showPopup (str);
		} else {
			oldMessage = prefabRight.showPopup (str);
		}
	}
}
