/*
 * Shows the end of a weapon trial for TrialSceneController.weaponID, turning on that weapon's
 * animation and showing its price. buy starts a game at once if the weapon is owned; otherwise it
 * charges coins, calls setActive and starts the game. close returns to the menu with the weapon
 * shop flag set.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrialGameCompleteController : MonoBehaviour {
	public RectTransform WeaponAnimation;

	public Transform[] weaponsAnimation;

	public Text price;

	void Start () {
		WeaponPref.WeaponProperty weaponInfo = WeaponPref.weapons[TrialSceneController.weaponID];
		weaponsAnimation [TrialSceneController.weaponID].gameObject.SetActive (true);
		price.text = weaponInfo.price.ToString ();
	}

	public void show(){
		gameObject.SetActive (true);
	}

	public void buy(){
		WeaponPref.WeaponProperty weaponInfo = WeaponPref.weapons [TrialSceneController.weaponID];
		if (weaponInfo.isTakeOwn ()) {
			SceneManager.playingScene ();
		} else {
			if (GamePref.getCoin () >= weaponInfo.price) {
				GamePref.addCoin (-weaponInfo.price);
				weaponInfo.buy (true);
				weaponInfo.setActive ();
				CoinController.UpdateUIAll (0f, 0.6f);
				SceneManager.playingScene ();
			} else {
				CoinController.NotEnoughCoinAll ();
			}
		}
	}

	public void close(){
		StartSceneController.showShopWeapon = true;
		StartSceneController.showShopArmor = false;
		SceneManager.startMenu ();
	}

}
