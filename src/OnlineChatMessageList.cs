/*
 * Fixed quick-chat phrases: item buttons send getString(messageID), and getIndex maps text back to
 * its position. Both helpers clamp, so out-of-range input falls back to the first or last phrase.
 */
using UnityEngine;
using System.Linq;

public static class OnlineChatMessageList
{
	public static Message[] messages = new Message[] {
		new Message {
			text = "Hello"
		},
		new Message {
			text = "Good luck!"
		},
		new Message {
			text = "Nice shoot!"
		},
		new Message {
			text = "Good"
		},

		new Message {
			text = "Nice"
		},
		new Message {
			text = "Well played!"
		}
	};

	/// <summary>
	/// FindIndex gives -1 for unknown text, and the clamp turns that into 0, so "Hi" maps to the
	/// index of "Hello".
	/// </summary>
	public static int getIndex(string str) {
		return Mathf.Clamp (messages.ToList().FindIndex (delegate (Message message) {
			return message.text.Equals(str);
		}), 0, messages.Length - 1);
	}

	public static string getString(int index) {
		return messages [Mathf.Clamp (index, 0, messages.Length-1)].text;
	}

	public class Message
	{
		public string text;
	}
}
