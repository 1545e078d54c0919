/*
 * Connects the chat UI to an FOnChat room. Start gives StartRoom a callback that shows incoming
 * competitor text and receives the send and release delegates by ref. sendMessage shows the text
 * locally, then pushes it, and OnDestroy releases the room.
 */
using UnityEngine;
using System;

public class OnlineChatCommunicate : MonoBehaviour
{
	/// <summary>
	/// No-op defaults, so calls made before StartRoom assigns these invoke nothing instead of a
	/// null delegate.
	/// </summary>
	private System.Action<FOnChat.ChatMessage> pushMessage = delegate (FOnChat.ChatMessage message) { };
	private System.Action release = delegate () { };
	public OnlineChatController controller;

	void Start() {
		FOnChat.ChatStartInformation information = new FOnChat.ChatStartInformation();
		System.Action <FOnChat.ChatMessage> ReceiveMessage = delegate (FOnChat.ChatMessage message) {
			controller.viewPanel.addCompetitorMessage (message.message);
		};

		FOnChat.StartRoom (controller, information, ReceiveMessage, ref pushMessage, ref release);
	}

	void OnDestroy() {
		release.Invoke ();
	}

	public void sendMessage(string str) {
		controller.viewPanel.addPlayerMessage (str);
		pushMessage.Invoke (new FOnChat.ChatMessage { 
			message = str
		});
	}
}
