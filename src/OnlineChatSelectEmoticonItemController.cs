/*
 * One button in the emoticon picker: messageID indexes ChatEmoticonList.emos both for the sprite
 * shown at Start and for the key sent on press, after which the picker closes. The parent picker
 * is found lazily and cached.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineChatSelectEmoticonItemController : MonoBehaviour
{
	public int messageID;
	public Image emoticon;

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
		// Unlike the phrase list, this index is not clamped, so messageID must lie from 0 to 9.
		emoticon.sprite = ChatEmoticonList.emos [messageID].getImage ();
	}

	public void sendMessage() {
		selectMessageController.controller.serverCommunicate.sendMessage (ChatEmoticonList.emos [messageID].key);
		selectMessageController.hide ();
	}
}
