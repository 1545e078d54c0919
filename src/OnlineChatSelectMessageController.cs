/*
 * Wraps the quick-chat Popup with show and hide, and lazily finds the parent OnlineChatController,
 * through which item buttons reach the server link.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineChatSelectMessageController : MonoBehaviour
{
	public Popup popup;

	OnlineChatController _controller;
	public OnlineChatController controller
	{
		get {
			if (_controller == null) {
				_controller = GetComponentInParent<OnlineChatController> ();
			}

			return _controller;
		}
	}

	void Start() {

	}

	public void show() {
		popup.show ();
	}

	public void hide() {
		popup.hide ();
	}
}
