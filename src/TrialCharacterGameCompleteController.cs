/*
 * Shows the end of an armor trial and lets the player buy the armor that was tried, identified by
 * TrialSceneController.armorID. Start places the armor's animation and fills in the prices. Each
 * buy path ends in BuyComplete, which marks the armor bought, makes it the current armor and
 * starts a normal game. close instead goes back to the menu's armor shop.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TrialCharacterGameCompleteController : MonoBehaviour {
	public RectTransform CharacterAnimationImage;

	public Transform CoinPriceButton,DiamondPriceButton,IAPButton,VideoAdsButton;

	public Text price,DiamondPrice,OldIAP,IAP,VideoAds;

	void Start () {
		var armorInfo = ShopArmorList.armors [TrialSceneController.armorID];
		var animationImage = Instantiate(armorInfo.getAnimationImage(),CharacterAnimationImage,false);
		animationImage.GetComponent<RectTransform> ().anchoredPosition = new Vector3(0f,0f,0f);
		UpdateUI();
	}

	public void UpdateUI() {
		var armor = ShopArmorList.armors [TrialSceneController.armorID];

		price.text = armor.price.ToString();
		DiamondPrice.text = armor.DiamondPrice.ToString();
		// The old price is shown beside the sale price only when both sale values are neither 0
		// nor 100. Otherwise the regular price is shown alone and moved to the anchor.
		if (armor.IAPSale != 0f && armor.IAPSale != 100f) {
			var SaleInfo = armor.getIAPInfo();
			if (SaleInfo.SalePercentage != 0f && SaleInfo.SalePercentage != 100f) {
				OldIAP.text = armor.IAP;
				IAP.text = SaleInfo.SalePrice;
				OldIAP.gameObject.SetActive (true);
			} else {
				OldIAP.gameObject.SetActive (false);
				IAP.GetComponent<RectTransform> ().anchoredPosition = new Vector3(0f,0f,0f);
				IAP.text = armor.IAP;
			}
		} else {
			OldIAP.gameObject.SetActive (false);
			IAP.GetComponent<RectTransform> ().anchoredPosition = new Vector3(0f,0f,0f);
			IAP.text = armor.IAP;
		}
		// Shows the views so far against the views needed, such as (2/5), with the count colored.
		VideoAds.text = "(<color=#FFDD18>" + armor.pref.getAds ().ToString () + "</color>/" + armor.video.ToString () + ")";

		// Exactly one button of each pair is shown: coins when price is above zero, else diamonds;
		// the video button when video is above zero, else the store purchase.
		CoinPriceButton.gameObject.SetActive(armor.price > 0);
		DiamondPriceButton.gameObject.SetActive(armor.price <= 0);

		IAPButton.gameObject.SetActive (armor.video <= 0);
		VideoAdsButton.gameObject.SetActive (armor.video > 0);
	}

	public void show(){
		gameObject.SetActive (true);
	}

	public void buyCoin(){
		ShopArmorList.Armor armorInfo = ShopArmorList.armors [TrialSceneController.armorID];
		// An armor that is already owned skips the charge and starts the game at once.
		if (armorInfo.isHasBought ()) {
			SceneManager.playingScene ();
		} else {
			if (GamePref.getCoin () >= armorInfo.price) {
				GamePref.addCoin (-armorInfo.price);
				CoinController.UpdateUIAll (0f, 0.6f);
				BuyComplete (armorInfo);
			} else {
				CoinController.NotEnoughCoinAll ();
			}

		}
	}

	public void buyDiamond(){
		ShopArmorList.Armor armorInfo = ShopArmorList.armors [TrialSceneController.armorID];
		if (armorInfo.isHasBought ()) {
			SceneManager.playingScene ();
		} else {
			if (GamePref.getDiamond () >= armorInfo.DiamondPrice) {
				GamePref.addDiamond (-armorInfo.DiamondPrice);
				DiamondController.UpdateUIAll (0f, 0.6f);
				BuyComplete (armorInfo);
			} else {
				DiamondController.NotEnoughDiamondAll ();
			}
		}
	}

	public void BuyIAP() {
		ShopArmorList.Armor armorInfo = ShopArmorList.armors [TrialSceneController.armorID];
		GlobalFunction.purchaseCharacter (armorInfo, (success) => {
			if (success) {
				BuyComplete (armorInfo);
			}
		});
	}

	public void BuyVideoAds() {
		ShopArmorList.Armor armorInfo = ShopArmorList.armors [TrialSceneController.armorID];
		GlobalFunction.itemVideoRewardAds (() => {}, (success) => {
			if (success) {
				armorInfo.pref.addAds (1);
				// Each completed video adds one view, and the purchase completes once the count
				// reaches video. Until then only the shown count is refreshed.
				if (armorInfo.pref.getAds () >= armorInfo.video) {
					BuyComplete (armorInfo);
				} else {
					UpdateUI();
				}
			}
		});
	}

	void BuyComplete(ShopArmorList.Armor armorInfo){
		armorInfo.pref.buy ();
		ShopArmorList.setCurrentArmor (Array.IndexOf (ShopArmorList.armors, armorInfo));
		SceneManager.playingScene ();
	}

	/// <summary>
	/// Returns to the start menu with the armor shop flag set, so Start opens the shop's armor tab.
	/// </summary>
	public void close(){
		StartSceneController.showShopWeapon = false;
		StartSceneController.showShopArmor = true;
		SceneManager.startMenu ();
	}

}
