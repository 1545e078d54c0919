/*
 * Connects a chat room to the gameplay controller. Incoming chat strings are wrapped into
 * ChatMessage objects for the caller, outgoing messages go out through the controller, and release
 * unregisters the receiver.
 */
using System;
using UnityEngine;

public static class FOnChat {
    public class ChatStartInformation { }
    public class ChatMessage { public string message; }

    public static void StartRoom(object ReceiveObject, ChatStartInformation startInfo, Action<ChatMessage> receiveMessage, ref Action<ChatMessage> pushMessage, ref Action release) {
        var onReceiveMessage = new OCAction<string>() { obj = ReceiveObject, action = (string str) => receiveMessage(new ChatMessage() { message = str }) };
        pushMessage = (ChatMessage message) => {
            OnlineCommunicateGameplayController.i.Chat(message.message);
        };

        release = () => {
            OnlineCommunicateGameplayController.i.onDoneChat.Remove(onReceiveMessage);
        };
        // The receiver is registered last, after both delegates have been handed back to the
        // caller.
        OnlineCommunicateGameplayController.i.onDoneChat.Add(onReceiveMessage);
    }

}
