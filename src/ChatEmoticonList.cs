/*
 * Maps chat message keys to emoticon sprites: a lazily built table pairs each key with a Resources
 * path, getEmoticon finds an entry by exact key, and Emo.getImage loads its sprite on demand. The
 * emoticon picker sends the key as message text, and chat bubbles use the lookup to tell emoticons
 * from plain text.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public static class ChatEmoticonList
{
	private static Emo[] _emos;
	public static Emo[] emos
	{
		get 
		{
			// Built on first access and reused afterwards; an entry's array position is the
			// messageID that emoticon buttons use.
			if (ChatEmoticonList._emos == null) {
				ChatEmoticonList._emos = new[] {
					new Emo { key = "::emo1::", resource = "camxuc 1" },
					new Emo { key = "::emo2::", resource = "camxuc 2" },
					new Emo { key = "::emo3::", resource = "camxuc 3" },
					new Emo { key = "::emo4::", resource = "camxuc 4" },
					new Emo { key = "::emo5::", resource = "camxuc 5" },
					new Emo { key = "::emo6::", resource = "camxuc 6" },
					new Emo { key = "::emo7::", resource = "camxuc 7" },
					new Emo { key = "::emo8::", resource = "camxuc 8" },
					new Emo { key = "::emo9::", resource = "camxuc 9" },
					new Emo { key = "::emo10::", resource = "camxuc 10" },
				};
			}

			return ChatEmoticonList._emos;
		}
	}

	public static Emo getEmoticon(string key) {
		// Returns null when no key matches exactly, and also for a null key.
		return Array.Find(emos, delegate (Emo emo) {
			return emo.key.Equals (key);
		});
	}

	public class Emo
	{
		public string key;
		public string resource;

		public Sprite getImage() {
			return Resources.Load<Sprite> (resource);
		}
	}
}
