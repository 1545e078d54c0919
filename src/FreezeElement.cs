using System.Linq;
using UnityEngine;

/// <summary>
/// Freeze effect placed under a character: the character stays frozen while it exists, and it
/// melts after duration seconds.
/// </summary>
public class FreezeElement : MonoBehaviour {

	public float duration = 5;

	private StickmanArcherCharacter character;

	void Awake () {
		character = GetComponentInParent<StickmanArcherCharacter>();
		character.freeze = true;
		Destroy(gameObject, duration);
	}

	void OnDestroy () {
		if (character == null) return;
		// A freeze that replaced this one keeps the character frozen.
		character.freeze = character.GetComponentsInChildren<FreezeElement>().Any(other => other != this);
	}
}
