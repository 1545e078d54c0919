using System;
using UnityEngine;

/// <summary>
/// Scene controller of WeaponTrial: one round with the trial weapon and character, then the trial
/// end screen. A weapon trial (weaponID above 0) offers the weapon, a character trial (weapon 0)
/// offers the character.
/// </summary>
public class TrialSceneController : MonoBehaviour {
	/// <summary>
	/// Set by SceneManager.trialScene before the scene loads.
	/// </summary>
	public static int weaponID;
	public static int armorID;

	public Transform playerPrefab;
	public TrialGameCompleteController weaponGameComplete;
	public TrialCharacterGameCompleteController characterGameComplete;

	[NonSerialized]
	public StickmanArcherCharacter player;

	void Awake () {
		// The enemy's difficulty is static, so it is reset as for a new match.
		AutomaticStickmanController.perfectShotCountMin = 3;
		AutomaticStickmanController.perfectShotCountMax = 6;
		AutomaticStickmanController.shootDelay = 4.5f;

		BackgroundAudioController.i.EnableSound (false);

		// The trial character is worn for this round only; the next round consumes the override.
		ShopArmorList.setWeaponTrial (armorID);
	}

	void Start () {
		// Waits until end of frame so objects found in Start exist before the player spawns.
		StartCoroutine (UniGOFunc.endFrameCoroutine (() => {
			generatePlayer ();
		}));
	}

	private void generatePlayer () {
		Transform newPlayer = Instantiate (playerPrefab, playerPrefab.parent, false);
		newPlayer.SetSiblingIndex (playerPrefab.GetSiblingIndex ());
		StickmanUpdater newStickmanUpdater = newPlayer.GetComponentInChildren<StickmanUpdater> (true);
		newStickmanUpdater.stickmanName = WeaponPref.weapons [weaponID].resourceName;

		newPlayer.GetComponentInChildren<DragConsoleController> (true).onDie.AddListener (onPlayerDie);
		newStickmanUpdater.onInitialized.AddListener ((StickmanUpdater stickmanUpdater) => {
			player = newStickmanUpdater.stickman;
		});
		newPlayer.gameObject.SetActive (true);
	}

	/// <summary>
	/// The round ends with the player's death; the end screen shows 1.5 s later.
	/// </summary>
	public void onPlayerDie () {
		StartCoroutine (UniGOFunc.delayCoroutine (() => {
			if (weaponID > 0) {
				weaponGameComplete.show ();
			} else {
				characterGameComplete.show ();
			}
		}, 1.5f));
	}
}
