/*
 * Shared hub that child chat controllers find by GetComponentInParent to reach the view and the
 * server link.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineChatController : MonoBehaviour
{
	public OnlineChatSelectMessageController selectMessage;
	public OnlineChatViewPanelController viewPanel;
	public OnlineChatCommunicate serverCommunicate;

	void Start() {

	}
}
