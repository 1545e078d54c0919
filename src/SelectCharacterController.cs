/*
 * Handles the character select screen's buttons, always acting on the item the scroll view reports
 * as nearest the center. Each payment path (coins, diamonds, rewarded video, store purchase) ends
 * in BuyWeapon. BuyWeapon marks the armor bought and assigns it to the single player, or in
 * two-player mode to the left or right player depending on TwoPlayerSelectState. Awake publishes
 * the instance through the static i.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectCharacterController : MonoBehaviour {

	public static bool SinglePlayer = true;
	/// <summary>
	/// This is 0 while the left player chooses, and any other value once Play has moved on to the
	/// right player.
	/// </summary>
	public static int TwoPlayerSelectState;

	public SelectCharacterScrollController ScrollView;

	public static SelectCharacterController i;

	void Awake() {
		i = this;
	}

	// Use this for initialization
	void Start () {
	}

	//Play Button
	public void Play() {
		if (SinglePlayer) {
			SceneManager.playingScene ();
		} else if (TwoPlayerSelectState == 0) {
			TwoPlayerSelectState++;
			var ID = ShopArmorList.TwoPlayerArmorLeft.getValue ();
			ScrollView.SetCenter(ID,0.2f);
		} else {
			ShopArmorList.TwoPlayerArmorRight.setValue (ScrollView.GetMostCenter ());
			SceneManager.twoPlayer ();
		}
	}

	public void Try() {
		GlobalFunction.itemVideoRewardAds (() => { }, (success) => {
			if (success) {
				SceneManager.trialScene (0, ScrollView.GetMostCenter ());
			}
		});
	}

	public void BuyCoin() {
		ShopArmorList.Armor armorInfo = ShopArmorList.armors [ScrollView.GetMostCenter ()];

		if (GamePref.getCoin () >= armorInfo.price) {
			GamePref.addCoin (-armorInfo.price);
			BuyWeapon (armorInfo);
			CoinController.UpdateUIAll ();
		} else {
			CoinController.NotEnoughCoinAll ();
		}
	}

	public void BuyDiamond() {
		ShopArmorList.Armor armorInfo = ShopArmorList.armors [ScrollView.GetMostCenter ()];

		if (GamePref.getDiamond () >= armorInfo.DiamondPrice) {
			GamePref.addDiamond (-armorInfo.DiamondPrice);
			BuyWeapon (armorInfo);
			DiamondController.UpdateUIAll ();
		} else {
			DiamondController.NotEnoughDiamondAll ();
		}
	}

	public void BuyAds() {
		GlobalFunction.itemVideoRewardAds (() => {}, (success) => {
			if (success) {
				ShopArmorList.Armor armorInfo = ShopArmorList.armors [ScrollView.GetMostCenter ()];
				armorInfo.pref.addAds (1);
				// Each completed video adds one view. For example, with video 3 the third view
				// buys the armor, and earlier views only refresh the progress shown.
				if (armorInfo.pref.getAds () >= armorInfo.video) {
					BuyWeapon (armorInfo);
				} else {
					ScrollView.CharacterView.UpdateUI (armorInfo.index);
				}
			}
		});
	}

	public void BuyPurchase() {
		ShopArmorList.Armor armorInfo = ShopArmorList.armors [ScrollView.GetMostCenter ()];
		GlobalFunction.purchaseCharacter (armorInfo, (success) => {
			if (success) {
				BuyWeapon (armorInfo);
			}
		});
	}

	public void VIPButton() {
		VIPMemberPopupController.ShowPopup (() => {
			ShopArmorList.Armor armorInfo = ShopArmorList.armors [ScrollView.GetMostCenter ()];
			ScrollView.CharacterView.UpdateUI (armorInfo.index);

			foreach (ScrollCharacterItemController child in ScrollView.Characters)
				child.UpdateUI ();
		});
	}

	private void BuyWeapon(ShopArmorList.Armor armorInfo) {
		armorInfo.pref.buy ();

		if (SinglePlayer) {
			ShopArmorList.setCurrentArmor (armorInfo.index);
		} else {
			if (TwoPlayerSelectState == 0) {
				ShopArmorList.TwoPlayerArmorLeft.setValue (armorInfo.index);
			} else {
				ShopArmorList.TwoPlayerArmorRight.setValue (armorInfo.index);
			}
		}

		ScrollView.CharacterView.UpdateUI (armorInfo.index);

		ShopCoinController.ItemBuySound ();

		foreach (ScrollCharacterItemController child in ScrollView.Characters)
			child.UpdateUI ();
	}

	//Back Button
	public void BackButton() {
		SceneManager.startMenu ();
	}
}
