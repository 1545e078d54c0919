/*
 * Sets up the start menu. Awake initializes VIP status, ads, sound, server status and
 * notifications. Start shows or keeps the banner, writes the best score and reopens the shop when
 * a trial screen asked for it. It then shows at most one popup, checked in a fixed priority. The
 * static fields keep their values across scene loads, which is how the trial screens and the
 * notification timer pass state back to this scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Facebook.Unity;

public class StartSceneController : MonoBehaviour {
	ShopCoinController shopCoin = null;

	/// <summary>
	/// Starts at -60 so that the first check already finds more than 30 seconds since the last
	/// notification.
	/// </summary>
	public static float lastNotificationTime = -60;

	public static bool showShopWeapon = false;
	public static bool showShopArmor = false;

	void Awake() {
		GlobalFunction.InitVIPMember ((isVipMember) => {
			GamePref.UpdateVipMemberStatus(isVipMember);
			if (VIPMemberButtonController.i != null) {
				VIPMemberButtonController.i.UpdateUI();
			}
		}, (price) => {
			VIPMemberPref.Price.setValue(price);
		});

		BannerAdsVisibility.Init ();
		SoundController.InitSound();
		FOnStatus.Init ();
		FOnStatus.IPPortInitialize ();
		FOnStatus.ResetTopRank ();

		BackgroundAudioController.Init ();
		BackgroundAudioController.i.EnableSound (true);

		OnlineTopAchievementPref.UpdateOnlineTopAchievement ();

		{
			var duplicatePackage = DuplicateCoinNotificationPref.getDuplicatePackage ();

			var armors = ShopArmorList.armors;
			var packagesInfo = ShopPackageFunction.packagesInfo;
			var coinInfo = ShopCoinPref.coinsInformation;
			var diamondInfo = ShopDiamondPref.diamonds;
			var chests = ShopChestList.chests;
		}

		StartScreenNotificationController.InitNotification ();
	}
	// Use this for initialization
	void Start () {
		Application.targetFrameRate = 60; 

		// On the first start the banner is shown or hidden according to the remove-ads setting.
		// Later starts only show it when ads are not removed.
		if (!BannerInitialized) {
			BannerInitialized = true;
			if (!RemoveAdsPref.IsAdRemoved ()) {
				GlobalFunction.showAds (true);
			} else {
				GlobalFunction.showAds (false);
			}
		} else {
			if (!RemoveAdsPref.IsAdRemoved ()) {
				GlobalFunction.showAds (true);
			}
		}

		GameObject.Find ("SinglePlayer/GameObject/Score").GetComponent<Text>().text = GameLanguage.getText("SSBestScore") + ": " + GamePref.getScore ().ToString() ;
		SoundButtonController.isSoundEnable ();

		if (showShopWeapon || showShopArmor) {
			if (shopCoin == null) {
				shopCoin = Instantiate<ShopCoinController> (Resources.Load<ShopCoinController> ("ShopCoins"), UniGOFunc.upperCanvas ().transform, false);
			}
			// Opens tab 3 when the armor flag is set, otherwise tab 0. Both flags are cleared
			// right after, so the shop does not reopen on the next visit.
			shopCoin.show (showShopArmor ? 3 : 0);
		}

		showShopWeapon = false;
		showShopArmor = false;

		if (DailyRewardController.isAvailable ()) {
			DailyRewardController.ShowDailyReward ();
		} else if (SpinNotificationController.isAvailable ()) {
			SpinNotificationController.show ();
		} else if (OpenChestPopupController.IsAvailable ()) {
			OpenChestPopupController.OpenChest (null);
		} else if (VIPMemberPref.isAvailableVIPChestToday ()) {
			VIPMemberPref.OpenVIPChestToday ();
		} else {
			// Example: a notification shown at 100 seconds and a return at 120 gives a 20-second
			// gap, which is not over 30, so nothing is shown.
			var timeFromLastNotification = Time.unscaledTime - lastNotificationTime;
			if (timeFromLastNotification > 30.0f) {
				StartScreenNotificationController.ShowNotification ();
				lastNotificationTime = Time.unscaledTime;
			}
		}

		ExecuteOnMainThreadController.Init ();
	}

	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.Quit ();
		}
	}

	public void playButton(){
		SceneManager.SelectCharacter (true);
	}

	public void twoPlayerButton()
    {
		SceneManager.SelectCharacter (false);
	}

	public void onlinePlayButton(){
		// Any status other than 1 shows the disconnected popup and stays on this screen.
		if (FOnStatus.GetServerStatus() != 1) {
			ServerDisconnectedAlertController.ShowPopup();
			return;
		}
		OnlineCommunicateLoginController.i.inLogin = false;
		OnlineSceneManager.loadSelectMode ();
	}

	public void rateButton(){
		GlobalFunction.rateButton ();
	}

	public void moreGameButton(){
		GlobalFunction.moreGameButton();
	}

	public void shopCoinButton(){
		UnityEngine.Object.FindObjectOfType<CoinController> ().showWeapons ();
	}
	//Spin Button
	public void spinButton(){
		SceneManager.spin ();
	}

	public void rankButton() {
		GlobalFunction.Rank ();
	}

	static bool BannerInitialized = false;

	void OnDestroy() {
	}
}
