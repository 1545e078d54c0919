using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Builds the character under this object from the Resources prefab named stickmanName (a weapon's
/// resourceName) when it wakes, and passes on the character's death, arrow hits and health changes
/// (with the kind of the last change).
/// </summary>
public class StickmanUpdater : MonoBehaviour {

	public string stickmanName;
	public float healthScale = 1;		// scales the prefab's maximum health
	public string armorKey;				// PlayerPrefs key of the worn armor's index; empty for none
	public bool dieforCoin;				// passed on to the character
	public bool lowHealthAlert;			// passed on to the character

	[NonSerialized]
	public StickmanArcherCharacter stickman;

	[Serializable]
	public class InitializedEvent : UnityEvent<StickmanUpdater> {}
	public InitializedEvent onInitialized = new InitializedEvent();
	public UnityEvent onDie = new UnityEvent();
	public ArrowController.ArrowEvent onArrowHit = new ArrowController.ArrowEvent();
	[Serializable]
	public class HealthChangeEvent : UnityEvent<float, float, StickmanArcherCharacter.HealthChangeType> {}
	public HealthChangeEvent onHealthChange = new HealthChangeEvent();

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
		StickmanArcherCharacter prefab = Resources.Load<StickmanArcherCharacter>(stickmanName);
		if (string.IsNullOrEmpty(armorKey)) {
			stickman = Instantiate(prefab, transform, false);
		} else {
			// The armor's body takes the weapon's parts and loading time; the trial armor comes first.
			int armor = armorKey == ShopArmorList.currentArmorKey ? ShopArmorList.GetNextUseArmor() : PlayerPrefs.GetInt(armorKey, 0);
			stickman = Instantiate(ShopArmorList.armors[armor].prefab(), transform, false);
			StickmanWeaponUpdateFunction.SetWeapon(stickman, prefab);
			stickman.archer.arrowLoadingTime = prefab.archer.arrowLoadingTime;
		}
		stickman.dieforCoin = dieforCoin;
		stickman.lowHealthAlert = lowHealthAlert;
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
		StickmanArcherCharacter character = stickman;
		character.health.onHealthChange.AddListener((current, maximum) => onHealthChange.Invoke(current, maximum, character.healthChanges.LastOrDefault()));
		onInitialized.Invoke(this);
	}
}
