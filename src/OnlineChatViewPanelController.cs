/*
 * Routes the player's own chat text to playerBubble and the competitor's text to competitorBubble.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class OnlineChatViewPanelController : MonoBehaviour
{
	public OnlineChatViewBubbleMessageController playerBubble;
	public OnlineChatViewBubbleMessageController competitorBubble;
	public Text text;
	public Animator anim;
	public ScrollRect scrollRect;

	void Start() {

	}

	public void addPlayerMessage(string str) {
		playerBubble.showMessage (str);
	}

	public void addCompetitorMessage(string str) {
		competitorBubble.showMessage (str);
	}

	void addNewMessage() {
		gameObject.SetActive (true);
		StartCoroutine (scrollDown());
		anim.SetTrigger ("show");
	}

	/// <summary>
	/// Waiting for the end of the frame lets the ScrollRect layout include new content before
	/// snapping; a value of 0 is the bottom.
	/// </summary>
	IEnumerator scrollDown() {
		yield return new WaitForEndOfFrame ();
		scrollRect.verticalNormalizedPosition = 0f;
	}
}
