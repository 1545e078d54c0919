using System;
using System.Collections.Generic;
using Firebase.RemoteConfig;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;

/// <summary>
/// The game's way to the services outside it: ads through ShowAds, purchases through the store,
/// sharing, rating, the leaderboard and the start screen's remote settings.
/// </summary>
public static class GlobalFunction
{
    /// <summary>
    /// Told whether a banner takes the top of the screen; BannerAdsVisibility listens.
    /// </summary>
    public static Action<bool> returnBannerVisibility;

    private static string coinProduct = "coin_";
    private static string diamondProduct = "diamond_";
    private static string packageProduct = "package_";
    private static string characterProduct = "character_";
    private static string removeAdsProduct = "remove_ads";
    private static string vipMemberProduct = "vip_member";
    private static string leaderboardID = "best_score";

    #region Ads
    /// <summary>
    /// Shows or hides the banner; it is never shown once ads are removed.
    /// </summary>
    public static void showAds(bool show)
    {
        bool visible = show && !RemoveAdsPref.IsAdRemoved();
        if (visible)
        {
            ShowAds.Instance.showBanner();
        }
        else
        {
            ShowAds.Instance.hideBanner();
        }
        if (returnBannerVisibility != null)
        {
            returnBannerVisibility(visible);
        }
    }

    public static void showInterstitialAds()
    {
        if (!RemoveAdsPref.IsAdRemoved())
        {
            ShowAds.Instance.ShowInterstitial();
        }
    }

    /// <summary>
    /// True when AdMob or ironSource has a rewarded video ready to show.
    /// </summary>
    public static bool checkreadyvideoads()
    {
        return RewardBasedVideoAd.Instance.IsLoaded() || IronSource.Agent.isRewardedVideoAvailable();
    }

    /// <summary>
    /// Plays a rewarded video; onFinish(true) comes when the reward is earned.
    /// </summary>
    public static void itemVideoRewardAds(Action onStart, Action<bool> onFinish)
    {
        ShowAds.Instance.ShowAd(onStart, onFinish);
    }

    public static void saveMeRequest(UnityEvent onSuccess, UnityEvent onFailed)
    {
        ShowAds.Instance.ShowAd(onSuccess, onFailed);
    }
    #endregion

    #region Purchases
    /// <summary>
    /// Gives the store the game's products: coin and diamond packs are used up when bought; item
    /// packages, characters and ad removal stay owned; VIP is a subscription.
    /// </summary>
    private static void initStore()
    {
        Dictionary<string, ProductType> products = new Dictionary<string, ProductType>();
        for (int i = 0; i < ShopCoinPref.coinsInformation.items.Length; i++)
        {
            products[coinProduct + i] = ProductType.Consumable;
        }
        for (int i = 0; i < ShopDiamondPref.diamonds.items.Length; i++)
        {
            products[diamondProduct + i] = ProductType.Consumable;
        }
        for (int i = 0; i < ShopItemPackagesPref.packages.Length; i++)
        {
            products[packageProduct + i] = ProductType.NonConsumable;
        }
        foreach (ShopArmorList.Armor armor in ShopArmorList.armors)
        {
            products[characterProduct + armor.ID] = ProductType.NonConsumable;
        }
        products[removeAdsProduct] = ProductType.NonConsumable;
        products[vipMemberProduct] = ProductType.Subscription;
        StoreController.Initialize(products);
    }

    private static void purchaseProduct(string productID, Action<bool> onResult)
    {
        initStore();
        StoreController.InitiatePurchase(productID, onResult);
    }

    /// <summary>
    /// Buys coin pack coinPackIndex of ShopCoinPref.coinsInformation.items; onSuccess runs only
    /// when the store takes the payment.
    /// </summary>
    public static void purchase(int coinPackIndex, UnityEvent onSuccess)
    {
        purchaseProduct(coinProduct + coinPackIndex, (success) =>
        {
            if (success)
            {
                onSuccess.Invoke();
            }
        });
    }

    public static void purchaseDiamond(GlobalCoinFunction.DiamondItem item, Action<bool> onResult)
    {
        purchaseProduct(diamondProduct + Array.IndexOf(ShopDiamondPref.diamonds.items, item), onResult);
    }

    public static void purchaseItemsPackage(int packageID, Action<bool> onResult)
    {
        purchaseProduct(packageProduct + packageID, onResult);
    }

    public static void purchaseCharacter(ShopArmorList.Armor armor, Action<bool> onResult)
    {
        purchaseProduct(characterProduct + armor.ID, onResult);
    }

    public static void PurchaseRemoveAd(Action<bool> onResult)
    {
        purchaseProduct(removeAdsProduct, onResult);
    }

    public static void PurchaseVIPMember(Action onSuccess)
    {
        purchaseProduct(vipMemberProduct, (success) =>
        {
            if (success)
            {
                onSuccess();
            }
        });
    }

    /// <summary>
    /// Answers whether the store holds a VIP subscription, and the store's VIP price when it
    /// knows one.
    /// </summary>
    public static void InitVIPMember(Action<bool> onStatus, Action<string> onPrice)
    {
        initStore();
        Product vipMember = StoreController.WithID(vipMemberProduct);
        onStatus(vipMember.hasReceipt);
        if (!string.IsNullOrEmpty(vipMember.metadata.localizedPriceString))
        {
            onPrice(vipMember.metadata.localizedPriceString);
        }
    }

    /// <summary>
    /// Grants again what the store restores. The restore is recorded only when it brought
    /// something back, so the button stays for a later try.
    /// </summary>
    public static void RestorePurchase()
    {
        initStore();
        StoreController.RestoreTransactions((productIDs) =>
        {
            List<string> restored = new List<string>(productIDs);
            if (restored.Contains(removeAdsProduct))
            {
                RestorePurchasePref.RemoveAds();
            }
            if (restored.Contains(vipMemberProduct))
            {
                GamePref.UpdateVipMemberStatus(true);
            }
            for (int i = 0; i < ShopItemPackagesPref.packages.Length; i++)
            {
                if (restored.Contains(packageProduct + i))
                {
                    RestorePurchasePref.ActiveItemPackage(ShopItemPackagesPref.packages[i]);
                }
            }
            foreach (ShopArmorList.Armor armor in ShopArmorList.armors)
            {
                if (restored.Contains(characterProduct + armor.ID))
                {
                    RestorePurchasePref.ActiveCharacter(armor);
                }
            }
            if (restored.Count > 0)
            {
                RestorePurchasePref.setPurchaseRestored();
            }
        });
    }

    /// <summary>
    /// The server has no call that redeems a gift code, so it knows no code and every code is
    /// refused.
    /// </summary>
    public static void RequestGiftCode(string code, Action<bool> onResult)
    {
        onResult(false);
    }
    #endregion

    #region Social
    public static void onePlayerShareScore()
    {
        new NativeShare().SetText(string.Format("My best score is {0}. Great game, Let play with me!", GamePref.getScore())).Share();
    }

    public static void rateButton()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }

    public static void moreGameButton()
    {
        Application.OpenURL("https://play.google.com/store/search?c=apps&q=stickman");
    }

    public static void NewHighScore(int score)
    {
        Social.ReportScore(score, leaderboardID, (success) => { });
    }

    public static void Rank()
    {
        Social.ShowLeaderboardUI();
    }
    #endregion

    /// <summary>
    /// Answers the order of the start screen offers when Remote Config publishes one under
    /// "start_screen_notification" as {"value":[...]}; otherwise never answers and the stored or
    /// default order stays.
    /// </summary>
    public static void requestStartScreenNotificationQueue(Action<int[]> onQueue)
    {
        ConfigValue value = FirebaseRemoteConfig.DefaultInstance.GetValue("start_screen_notification");
        if (value.Source == ValueSource.RemoteValue && !string.IsNullOrEmpty(value.StringValue))
        {
            onQueue(JsonUtility.FromJson<StartScreenNotificationController.QueueArray>(value.StringValue).value);
        }
    }
}
