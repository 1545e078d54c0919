/*
 * One quick-chat phrase button: messageID picks the phrase shown at Start and sent on press, after
 * which the selection popup is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineChatSelectMessageItemController : MonoBehaviour
{
	public int messageID;
	public Text message;

	OnlineChatSelectMessageController _selectMessageController;
	public OnlineChatSelectMessageController selectMessageController
	{
		get {
			if (_selectMessageController == null) {
				_selectMessageController = GetComponentInParent<OnlineChatSelectMessageController> ();
			}

			return _selectMessageController;
		}
	}

	void Start() {
		// This indexes messages directly and throws for an out-of-range messageID, while
		// sendMessage goes through the clamped getString.
		message.text = OnlineChatMessageList.messages [messageID].text;
	}

	public void sendMessage() {
		selectMessageController.controller.serverCommunicate.sendMessage (OnlineChatMessageList.getString(messageID));
		selectMessageController.hide ();
	}
}
