using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Builds the character under this object from the Resources prefab named stickmanName (a weapon's
/// resourceName) when it wakes, and passes on the character's death and arrow hits.
/// </summary>
public class StickmanUpdater : MonoBehaviour {

	public string stickmanName;
	public float healthScale = 1;		// scales the prefab's maximum health

	[NonSerialized]
	public StickmanArcherCharacter stickman;

	[Serializable]
	public class InitializedEvent : UnityEvent<StickmanUpdater> {}
	public InitializedEvent onInitialized = new InitializedEvent();
	public UnityEvent onDie = new UnityEvent();
	public ArrowController.ArrowEvent onArrowHit = new ArrowController.ArrowEvent();

	void Awake () {
		updateType(stickmanName);
	}

	// the type the character is normally built as
	public string normalType {
		get { return stickmanName; }
	}

	// facing right unless mirrored
	public bool watchRight {
		get { return stickman.transform.lossyScale.x >= 0; }
	}

	public void setWatchRight(bool watchRight) {
		if (this.watchRight != watchRight) {
			Vector3 scale = stickman.transform.localScale;
			stickman.transform.localScale = new Vector3(-scale.x, scale.y, scale.z);
		}
	}

	/// <summary>
	/// Replaces the character with a new one built from the prefab named type.
	/// </summary>
	public void updateType(string type) {
		stickmanName = type;
		if (stickman != null) {
			Destroy(stickman.gameObject);
		}
		stickman = Instantiate(Resources.Load<StickmanArcherCharacter>(stickmanName), transform, false);
		// The same prefab serves the player and the enemies, so the side is this object's layer;
		// parts on a layer of their own keep it.
		int prefabLayer = stickman.gameObject.layer;
		foreach (var part in stickman.GetComponentsInChildren<Transform>(true)) {
			if (part.gameObject.layer == prefabLayer) {
				part.gameObject.layer = gameObject.layer;
			}
		}
		stickman.weaponID = Array.FindIndex(WeaponPref.weapons, weapon => weapon.resourceName == stickmanName);
		stickman.archer.StickmanPrefab = stickmanName;
		stickman.health.setMaximumHealth(stickman.health.maximumHealth * healthScale);
		stickman.onDie.AddListener(onDie.Invoke);
		stickman.archer.onArrowHit.AddListener(onArrowHit.Invoke);
		onInitialized.Invoke(this);
	}
}
