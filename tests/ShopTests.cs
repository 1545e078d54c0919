/*
 * Exercises the in-game shop end to end: each test loads the start scene, opens the shop on a tab,
 * presses buttons on item cards and then asserts on coin and diamond balances, ownership prefs and
 * which UI objects are active. StartScreen empties the static price caches by reflection, so every
 * test reads prices again from prefs and remote config. OpenShop and Card find controllers in the
 * loaded scene. Real-money purchases go through StoreController, and tests turn SetPaying(true) on
 * partway to show that nothing is granted before payment. Remote config values are set before
 * StartScreen, or before a cache is cleared, so the shop picks them up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Firebase.RemoteConfig;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class ShopTests : GameTest
{
    public ShopTests()
    {
        // Resets the static reward popup before each test, so
        // TheVideoRewardAfterPlayIsCollectedOnce reads the controller that its own
        // potentialVideoReward call produced.
        VideoRewardController.instance = null;
    }

    /// The price lists are cached in statics, which survive Engine.Reset; emptied, they are read
    /// again from prefs and remote config when the start screen loads.
    static void StartScreen()
    {
        // The field names are strings. If one is renamed, GetField returns null and SetValue
        // throws a NullReferenceException, which fails every test that calls StartScreen.
        foreach (var (type, field) in new[] { (typeof(ShopChestList), "_chests"), (typeof(ShopArmorList), "_armors"), (typeof(ShopPackageFunction), "_packagesInfo"), (typeof(ShopCoinPref), "_coinsInformation"), (typeof(ShopDiamondPref), "_diamonds") })
            type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // Flush applies the pending scene load, as the tests do after every scene change. The two
        // frames let the new objects start before any lookup.
        UnityEngine.SceneManagement.SceneManager.LoadScene("StartScene");
        Engine.Flush();
        Engine.Frames(2);
    }

    static ShopCoinController OpenShop(int tab)
    {
        // Every tab is reached through the coin-shop entry point. The tab indices used in these
        // tests are 0 weapons, 1 coin packs, 2 bundles, chests and items, 3 armor and 4 diamond
        // packs.
        Object.FindObjectOfType<CoinController>().showShopCoin();
        ShopCoinController shop = Object.FindObjectOfType<ShopCoinController>();
        shop.switchTab(tab);
        // Two frames let the newly active panel build its cards before callers search for them.
        Engine.Frames(2);
        return shop;
    }

    /// <summary>
    /// Single throws when no card matches or when more than one matches, so an ambiguous selector
    /// fails the test at once instead of picking an arbitrary card.
    /// </summary>
    static T Card<T>(Func<T, bool> which) where T : Component => Object.FindObjectsOfType<T>().Single(which);

    /// <summary>
    /// Casts to int so that Assert.Equal compares two ints with the literal balances used below.
    /// </summary>
    static int Coins => (int)GamePref.getCoin();

    [Fact]
    public void ShopOpensOnEachTabAndReloadsTheSceneWhenClosedAfterAWeaponChange()
    {
        StartScreen();
        var start = Object.FindObjectOfType<StartSceneController>();
        var coin = Object.FindObjectOfType<CoinController>();
        var diamond = Object.FindObjectOfType<DiamondController>();
        // Each pair is a button handler and the tab index it is expected to open. Tab 2 has no
        // direct button here.
        foreach (var (open, tab) in new (Action, int)[] { (coin.showWeapons, 0), (coin.showShopCoin, 1), (coin.showArmor, 3), (diamond.showShopDiamond, 4) })
        {
            open();
            Engine.Frames(2);
            ShopCoinController shop = Object.FindObjectOfType<ShopCoinController>();
            // Exactly one of the five panels may be active, and it must be the requested one.
            Assert.Equal(new[] { tab }, Enumerable.Range(0, 5).Where(i => shop.Panels[i].gameObject.activeSelf));
            Assert.False(shop.Tabs[tab].interactable);
            // Raises an ad-loaded event while the shop is open. The banner must stay hidden until
            // the shop closes.
            ShowAds.Instance.HandleAdLoaded(null, EventArgs.Empty);
            Assert.False(BannerAdsVisibility.isVisible);
            // A close right after opening is expected to be ignored. Only after half a second of
            // game time does close hide the shop and show the banner again.
            shop.close();
            Assert.True(shop.gameObject.activeSelf);
            Engine.Wait(0.5f);
            shop.close();
            Assert.False(shop.gameObject.activeSelf);
            Assert.True(BannerAdsVisibility.isVisible);
        }
        Engine.Flush();
        // This uses UnityEngine.Object's overloaded ==, under which a destroyed controller
        // compares equal to null. That is why the check is not written as Assert.NotNull.
        Assert.True(start != null);

        coin.showWeapons();
        // Activating weapon 0 counts as a weapon change. Closing the shop then reloads the start
        // scene: the old controller is destroyed (start == null) and a new one exists.
        Card<WeaponItemController>(c => c.WeaponID == 0).activeButtonClicked();
        Engine.Wait(0.5f);
        Object.FindObjectOfType<ShopCoinController>().close();
        Engine.Flush();
        Assert.True(start == null);
        Assert.NotNull(Object.FindObjectOfType<StartSceneController>());
    }

    [Fact]
    public void WeaponsAreBoughtWithCoinsEquippedAndTriedByVideo()
    {
        StartScreen();
        Object.FindObjectOfType<CoinController>().showWeapons();
        Engine.Frames(2);
        // The starting balance of 500 does not cover weapon 1, so the purchase changes nothing.
        Card<WeaponItemController>(c => c.WeaponID == 1).buyButtonClicked();
        Assert.False(WeaponPref.weapons[1].isTakeOwn());
        Assert.Equal(500, Coins);

        // 500 + 5500 = 6000, which is exactly weapon 3's price, so the purchase leaves 0 coins.
        // Buying also makes the weapon active.
        GamePref.addCoin(5500);
        var tennis = Card<WeaponItemController>(c => c.WeaponID == 3);
        tennis.buyButtonClicked();
        Assert.True(WeaponPref.weapons[3].isTakeOwn());
        Assert.True(WeaponPref.weapons[3].isActive());
        Assert.Equal(0, Coins);
        Assert.True(tennis.transform.Find("Enabled/Using Button").gameObject.activeSelf);

        // Activating another weapon hides weapon 3's Using Button, so only one card shows as in
        // use.
        Card<WeaponItemController>(c => c.WeaponID == 0).activeButtonClicked();
        Assert.True(WeaponPref.weapons[0].isActive());
        Assert.False(tennis.transform.Find("Enabled/Using Button").gameObject.activeSelf);

        // Starts from the sentinel -1 so that the assert proves the trial button set the ID. The
        // three frames let the rewarded video finish.
        TrialSceneController.weaponID = -1;
        Card<WeaponItemController>(c => c.WeaponID == 5).trialButtonClicked();
        Engine.Frames(3);
        Assert.Equal(5, TrialSceneController.weaponID);
    }

    [Fact]
    public void ArmorIsBoughtWithCoinsDiamondsVideosOrPurchaseAndEquipped()
    {
        StartScreen();
        // Sets the two-player left armor first, so the last assert can show that equipping in the
        // shop leaves it unchanged.
        ShopArmorList.TwoPlayerArmorLeft.setValue(4);
        Object.FindObjectOfType<CoinController>().showArmor();
        Engine.Frames(2);
        // Armor cards are found by sibling index, which matches the ShopArmorList index in these
        // tests.
        ShopArmorItemController Armor(int i) => Card<ShopArmorItemController>(c => c.transform.GetSiblingIndex() == i);
        bool Owned(int i) => ShopArmorList.armors[i].isHasBought();

        // 500 + 7000 = 7500 buys armor 1 and leaves 0. The purchase also equips the armor.
        GamePref.addCoin(7000);
        Armor(1).buy();
        Assert.True(Owned(1));
        Assert.Equal(0, Coins);
        Assert.Equal(1, ShopArmorList.getCurrentArmor().index);

        // With no diamonds the purchase fails. With 500 diamonds armor 3 is bought and the balance
        // falls to 0.
        Armor(3).BuyDiamond();
        Assert.False(Owned(3));
        GamePref.addDiamond(500);
        Armor(3).BuyDiamond();
        Assert.True(Owned(3));
        Assert.Equal(0, GamePref.getDiamond());

        // The assert inside the loop holds before each of the twenty views, and the armor is owned
        // only after the twentieth. Three frames let each video complete.
        for (int i = 0; i < 20; i++)
        {
            Assert.False(Owned(2));
            Armor(2).BuyVideoAds();
            Engine.Frames(3);
        }
        Assert.True(Owned(2));

        // An unpaid store purchase does nothing. Once paying is on, the same call grants and
        // equips armor 4.
        Armor(4).BuyPurchase();
        Assert.False(Owned(4));
        StoreController.SetPaying(true);
        Armor(4).BuyPurchase();
        Assert.True(Owned(4));
        Assert.Equal(4, ShopArmorList.getCurrentArmor().index);

        // Equipping armor 1 makes it current and swaps the buttons: Using on armor 1, Equip on
        // armor 4.
        Armor(1).equip();
        Assert.Equal(1, ShopArmorList.getCurrentArmor().index);
        Assert.True(Armor(1).usingButton.gameObject.activeSelf);
        Assert.True(Armor(4).equipButton.gameObject.activeSelf);
        Assert.Equal(4, ShopArmorList.TwoPlayerArmorLeft.getValue());
    }

    [Fact]
    public void ArmorOwnershipExpiresAfterAYearAndATrialWearsTheArmor()
    {
        // Milliseconds since DateTime's epoch, which is the format the two purchase prefs are
        // written in.
        long now = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
        // One purchase timestamp is 366 days old and the other 364, on either side of the one-year
        // ownership limit.
        PlayerPrefs.SetString("hulkpref", (now - 366L * 24 * 3600 * 1000).ToString());
        PlayerPrefs.SetString("santapref", (now - 364L * 24 * 3600 * 1000).ToString());
        // Armor 10's purchase counts as expired, so it is not owned and getCurrentArmor is
        // expected to report armor 1 instead.
        ShopArmorList.setCurrentArmor(10);
        Assert.False(ShopArmorList.armors[10].isHasBought());
        Assert.Equal(1, ShopArmorList.getCurrentArmor().index);

        StartScreen();
        Object.FindObjectOfType<CoinController>().showArmor();
        Engine.Frames(2);
        // The expired armor shows its buy button again in the shop.
        Assert.True(Card<ShopArmorItemController>(c => c.transform.GetSiblingIndex() == 10).buyButton.gameObject.activeSelf);
        TrialSceneController.armorID = -1;
        Card<ShopArmorItemController>(c => c.transform.GetSiblingIndex() == 10).trailButtonClicked();
        Engine.Frames(3);
        Assert.Equal(10, TrialSceneController.armorID);
        // An armor trial starts with weapon 0.
        Assert.Equal(0, TrialSceneController.weaponID);
    }

    [Fact]
    public void CoinPacksAreGrantedOnlyWhenPaidAndTheFirstPurchaseOfAPackIsDoubled()
    {
        StartScreen();
        ShopCoinController shop = OpenShop(1);
        Transform pack = shop.priceUpdate.items.GetChild(0);
        // An unpaid touch leaves the balance at the starting 500.
        shop.TouchButton(pack);
        Assert.Equal(500, Coins);

        StoreController.SetPaying(true);
        // The first paid purchase of pack 0 credits 7000 and the second credits 3500, so the first
        // purchase of this pack is doubled.
        shop.TouchButton(pack);
        Assert.Equal(500 + 7000, Coins);
        // The purchase counter is 1, the first-time badge is hidden and the bonus label is blank
        // after the doubled purchase.
        Assert.Equal(1, PlayerPrefs.GetInt("buycoinsvalue"));
        Assert.False(pack.Find("Preview/Buyfirsttime").gameObject.activeSelf);
        Assert.Equal("", pack.Find("Preview/Bonus Coin").GetComponent<Text>().text);
        shop.TouchButton(pack);
        Assert.Equal(500 + 7000 + 3500, Coins);
    }

    [Fact]
    public void CoinPricesFromTheServerReachAnOpenShop()
    {
        StartScreen();
        Transform pack = OpenShop(1).priceUpdate.items.GetChild(0);
        // Five identical entries, so every coin pack receives the same server values.
        FirebaseRemoteConfig.DefaultInstance.SetRemoteValue("shop_coin", "{\"items\":[" + string.Join(",", Enumerable.Repeat("{\"coin\":5000,\"freecoin\":500,\"price\":\"1.99 $\"}", 5)) + "]}");
        // The cache is cleared after the shop is already open. Reading coinsInformation re-parses
        // the server JSON, and the asserts check that the open pack's labels update without
        // reopening the shop.
        typeof(ShopCoinPref).GetField("_coinsInformation", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Assert.Equal(5000, ShopCoinPref.coinsInformation.items[0].coin);
        Assert.Equal("5000 COINS", pack.Find("Preview/NumberOfCoin").GetComponent<Text>().text);
        // The bonus label is expected to show the coin count (5000), not freecoin (500).
        Assert.Equal("BONUS +5000", pack.Find("Preview/Bonus Coin").GetComponent<Text>().text);
        Assert.Equal("1.99 $", pack.Find("Preview/Buy/Text").GetComponent<Text>().text);
    }

    [Fact]
    public void DiamondPacksAreGrantedOnlyWhenPaid()
    {
        StartScreen();
        OpenShop(4);
        // Cards are picked by ItemID, not by their order in the hierarchy.
        var pack = Card<ShopDiamondItemController>(c => c.ItemID == 1);
        pack.ButtonClick();
        Assert.Equal(0, GamePref.getDiamond());
        StoreController.SetPaying(true);
        pack.ButtonClick();
        // Paid diamond pack 1 credits 525 diamonds.
        Assert.Equal(525, GamePref.getDiamond());
    }

    [Fact]
    public void BundlesAreGrantedOnlyWhenPaid()
    {
        StartScreen();
        OpenShop(2);
        var weapons = Card<ShopItemPackageController>(c => c.packageID == 0);
        // With no sale configured, the card shows the base price and hides the Sale label.
        Assert.Equal("8.99 $", weapons.transform.Find("Buy").GetComponent<Text>().text);
        Assert.False(weapons.transform.Find("Content/Sale").gameObject.activeSelf);
        weapons.clickedBuy();
        Assert.False(WeaponPref.weapons[3].isTakeOwn());

        StoreController.SetPaying(true);
        weapons.clickedBuy();
        // The paid weapon bundle grants weapons 2, 3 and 4, and the bundle card hides itself.
        Assert.True(new[] { 2, 3, 4 }.All(i => WeaponPref.weapons[i].isTakeOwn()));
        Assert.False(weapons.gameObject.activeSelf);

        // Paying is still on. Coins go from 500 to 4500, health from 1 to 11 and super damage from
        // 1 to 16, so package 5 adds 4000 coins, 10 health and 15 super damage.
        Card<ShopItemPackageController>(c => c.packageID == 5).clickedBuy();
        Assert.Equal(4500, Coins);
        Assert.Equal(11, ItemPref.getHealthItem());
        Assert.Equal(16, ItemPref.getSuperDamageItem());
    }

    [Fact]
    public void ABundleOnSaleShowsItsSalePriceAndItsOldPrice()
    {
        // Set before StartScreen, so the emptied package cache is filled from this JSON. It has
        // nine entries, each on sale at 50 percent.
        FirebaseRemoteConfig.DefaultInstance.SetRemoteValue("shop_package", "{\"items\":[" + string.Join(",", Enumerable.Repeat("{\"oldPrice\":\"8.99 $\",\"saled_price\":\"4.49 $\",\"sale_percentage\":50}", 9)) + "]}");
        StartScreen();
        OpenShop(2);
        Transform package = Card<ShopItemPackageController>(c => c.packageID == 0).transform;
        Assert.Equal("4.49 $", package.Find("Buy").GetComponent<Text>().text);
        Assert.Equal("50%", package.Find("Content/Sale").GetComponent<Text>().text);

        // The sale popup shows the old and new price strings from the same server entry.
        SalePopupController sale = SalePopupController.showSalePopup(false);
        Engine.Frames(1);
        Assert.Equal("8.99 $", sale.oldPrice.text);
        Assert.Equal("4.49 $", sale.newPrice.text);
    }

    [Fact]
    public void ServerPricesShowAnArmorSaleAndAreKeptForTheNextLaunch()
    {
        FirebaseRemoteConfig config = FirebaseRemoteConfig.DefaultInstance;
        // Ten identical armor entries with a coin price, a store price and a sale percentage. The
        // chest entry sets a diamond price.
        config.SetRemoteValue("shop_armor", "{\"items\":[" + string.Join(",", Enumerable.Repeat("{\"Coin\":100,\"IAP\":\"2.99 $\",\"IAPSale\":40}", 10)) + "]}");
        config.SetRemoteValue("shop_chest", "{\"items\":[{\"Coin\":1000,\"DiamondPrice\":150}]}");
        StartScreen();
        OpenShop(3);
        var santa = Card<ShopArmorItemController>(c => c.transform.GetSiblingIndex() == 1);
        // The old-price label shows the server store price. The sale price is expected as "1.99",
        // without the currency suffix.
        Assert.Equal("2.99 $", santa.OldPricePurchase.text);
        Assert.Equal("1.99", santa.PricePurchase.text);

        // The server values are removed and the caches are emptied again, yet the prices stay. The
        // previous load must therefore have saved them to prefs.
        config.SetRemoteValue("shop_armor", null);
        config.SetRemoteValue("shop_chest", null);
        StartScreen();
        Assert.Equal(100, ShopArmorList.armors[1].price);
        Assert.Equal(150, ShopChestList.chests[0].price);
    }

    [Theory]
    [InlineData(0f)]
    [InlineData(100f)]
    public void AChestBoughtWithDiamondsOpensForCoinsAndByChanceAnArmor(float armorPercentage)
    {
        // The armor chance is 0 or 100 percent, so the armor reward is certain either way and both
        // outcomes can be asserted.
        FirebaseRemoteConfig.DefaultInstance.SetRemoteValue("shop_chest", "{\"items\":[{\"Coin\":1000,\"ArmorPercentage\":" + armorPercentage + ",\"DiamondPrice\":100}]}");
        StartScreen();
        OpenShop(2);
        var chest = Card<ShopChestItemController>(c => c.ChestID == 0);
        chest.ButtonClick();
        // With no diamonds the click fails and no popup opens.
        Assert.Null(Object.FindObjectOfType<OpenChestPopupController>());

        GamePref.addDiamond(100);
        chest.ButtonClick();
        Assert.Equal(0, GamePref.getDiamond());
        OpenChestPopupController popup = Object.FindObjectOfType<OpenChestPopupController>();
        popup.OpenButton();
        // Two seconds of game time let the opening finish before the results are read.
        Engine.Wait(2);
        Assert.Equal(0, ShopChestPref.getChest(0));
        // The chest count drops back to 0 and coins go from 500 to 1500.
        Assert.Equal(1500, Coins);
        bool won = armorPercentage > 0;
        // Index 0 is left out of the count. A won armor is the only other armor owned, it is
        // equipped, and the popup's second reward slot shows it.
        Assert.Equal(won ? 1 : 0, ShopArmorList.armors.Count(a => a.index != 0 && a.isHasBought()));
        Assert.Equal(won, ShopArmorList.getCurrentArmor().index != 0);
        Assert.Equal(won, popup.rewardedTransforms[1].gameObject.activeSelf);
    }

    [Fact]
    public void TheVIPDailyChestLeavesTheChestsTheVIPOwns()
    {
        StartScreen();
        // A bought chest 0 is set up first, to show that the VIP chest is opened instead of it and
        // leaves it alone.
        ShopChestPref.addChest(0, 1);
        StoreController.SetPaying(true);
        VIPMemberPopupController.ShowPopup(() => { }).OKButton();
        Assert.True(GamePref.isVipMember.getValue());
        // The paid VIP purchase also removes ads and opens the VIP chest popup directly.
        Assert.True(RemoveAdsPref.IsAdRemoved());
        OpenChestPopupController popup = Object.FindObjectOfType<OpenChestPopupController>();
        Assert.Same(ShopChestList.VIPChest, popup.chest);
        popup.OpenButton();
        // The VIP chest adds 500 coins (500 to 1000), and chest 0's count stays at 1.
        Assert.Equal(1000, Coins);
        Assert.Equal(1, ShopChestPref.getChest(0));
        Assert.False(VIPMemberPref.isAvailableVIPChestToday());
    }

    [Fact]
    public void ItemsCostFiftyCoinsEachAndGoToTheMatchStock()
    {
        StartScreen();
        OpenShop(2);
        var items = Object.FindObjectOfType<ItemShopController>();
        items.buyShield();
        items.buyHealth();
        items.buyFreeze();
        items.buySA();
        // Each stock starts at 1. Four purchases at 50 coins each take 500 down to 300.
        Assert.Equal(new[] { 2, 2, 2, 2 }, new[] { ItemPref.getShieldItem(), ItemPref.getHealthItem(), ItemPref.getFreezeItem(), ItemPref.getSuperDamageItem() });
        Assert.Equal(300, Coins);

        // 300 - 260 = 40, which is below the 50-coin price, so the next purchase is refused and
        // nothing changes.
        GamePref.addCoin(-260);
        items.buyShield();
        Assert.Equal(2, ItemPref.getShieldItem());
        Assert.Equal(40, Coins);
    }

    [Fact]
    public void RemoveAdsVIPAndRestoreChangeNothingUnpaid()
    {
        StartScreen();
        OpenShop(1);
        // With paying off, every flow runs through its button and popup, and none of them grants
        // anything or changes the balance.
        Object.FindObjectOfType<RemoveAdsButtonController>().ButtonClicked();
        Object.FindObjectOfType<RemoveAdsPopupController>().BuyButton();
        Object.FindObjectOfType<VIPMemberButtonController>().ButtonClicked();
        Object.FindObjectOfType<VIPMemberPopupController>().OKButton();
        Object.FindObjectOfType<RestorePurchaseButtonController>().ButtonClicked();
        Assert.False(RemoveAdsPref.IsAdRemoved());
        Assert.False(GamePref.isVipMember.getValue());
        Assert.False(RestorePurchasePref.isRestoredPurchase());
        Assert.Equal(500, Coins);
    }

    [Fact]
    public void PaidRemoveAdsHidesTheBannerAndRestoreBringsItBack()
    {
        StartScreen();
        StoreController.SetPaying(true);
        Assert.True(BannerAdsVisibility.isVisible);
        // The paid remove-ads purchase hides the banner and adds 3500 coins (500 to 4000).
        RemoveAdsPopupController.ShowPopup().BuyButton();
        Assert.False(BannerAdsVisibility.isVisible);
        Assert.True(RemoveAdsPref.IsAdRemoved());
        Assert.Equal(4000, Coins);

        // Deleting the stored flag lets the test check that restore sets it again.
        PlayerPrefs.DeleteKey("RemoveAds");
        OpenShop(1);
        Object.FindObjectOfType<RestorePurchaseButtonController>().ButtonClicked();
        Engine.Frames(1);
        Assert.True(RemoveAdsPref.IsAdRemoved());
        Assert.True(RestorePurchasePref.isRestoredPurchase());
        // Once restored, the shop shows neither the restore button nor the remove-ads button.
        Assert.Null(Object.FindObjectOfType<RestorePurchaseButtonController>());
        Assert.Null(Object.FindObjectOfType<RemoveAdsButtonController>());
    }

    [Fact]
    public void FreeVideoBenefitGivesThreeRewardsADay()
    {
        StartScreen();
        Assert.True(FreeVideoBenefitController.isAvailable());
        FreeVideoBenefitController benefit = FreeVideoBenefitController.ShowNotification();
        // Each button runs one rewarded video. Together the three add 700 coins (500 to 1200) and
        // 20 diamonds.
        benefit.Button1Clicked();
        Engine.Frames(3);
        benefit.Button2Clicked();
        Engine.Frames(3);
        benefit.Button3Clicked();
        Engine.Frames(3);
        Assert.Equal(1200, Coins);
        Assert.Equal(20, GamePref.getDiamond());
        // Unity's == reports the controller as destroyed after the third reward.
        Assert.True(benefit == null);
        Assert.False(FreeVideoBenefitController.isAvailable());
        // An old date in the stored day string makes the benefit available again.
        PlayerPrefs.SetString("FVBenefit", "01/01/2000");
        Assert.True(FreeVideoBenefitController.isAvailable());
    }

    [Fact]
    public void TheVideoRewardAfterPlayIsCollectedOnce()
    {
        StartScreen();
        VideoRewardController.potentialVideoReward();
        Engine.Frames(3);
        VideoRewardController reward = VideoRewardController.instance;
        Assert.True(reward.gameObject.activeSelf);
        // The offered amounts are read from the popup's own labels, because the test does not fix
        // them.
        int coins = int.Parse(reward.coinItem.coin.text);
        int items = int.Parse(reward.item1.number.text) + int.Parse(reward.item2.number.text);
        // Each of the four item stocks starts at 1, so the baseline total is 4.
        int Stock() => ItemPref.getShieldItem() + ItemPref.getHealthItem() + ItemPref.getFreezeItem() + ItemPref.getSuperDamageItem();
        reward.collectButton();
        Assert.False(reward.gameObject.activeSelf);
        Assert.Equal(500 + coins, Coins);
        Assert.Equal(4 + items, Stock());
        // A second collect changes neither coins nor stock.
        reward.collectButton();
        Assert.Equal(500 + coins, Coins);
        Assert.Equal(4 + items, Stock());
    }

    [Fact]
    public void EveryGiftCodeIsRefused()
    {
        StartScreen();
        GiftCodePopupController gift = GiftCodePopupController.ShowPopup();
        gift.Text.text = "ABC123";
        gift.RedeemButton();
        // The entered code is cleared and the popup stays open.
        Assert.Equal("", gift.Text.text);
        Assert.True(gift.gameObject.activeSelf);
    }

    [Fact]
    public void AdsStartWhenTheShopReadsThemBeforeTheirAwake()
    {
        // The scene is registered only once, because later tests find it already in SceneNames.
        if (!Engine.SceneNames.Contains("Shop Before Ads"))
            Engine.RegisterScene("Shop Before Ads", () =>
            {
                // The shop is created before the ad controller, so the shop's start-up runs first.
                // The asserts check that ads still end up ready.
                Engine.Make("Shop", typeof(ShopCoinController));
                Engine.Make("Ads", typeof(ShowAds));
            });
        UnityEngine.SceneManagement.SceneManager.LoadScene("Shop Before Ads");
        Engine.Flush();
        Engine.Frames(2);
        Assert.True(ShowAds.Instance != null);
        Assert.True(GlobalFunction.checkreadyvideoads());
    }

    [Fact]
    public void ARewardedVideoThatCannotPlayReportsFalse()
    {
        // With the engine offline the video cannot play, so the callback must receive false rather
        // than never being called.
        Engine.Offline = true;
        StartScreen();
        bool? finished = null;
        GlobalFunction.itemVideoRewardAds(() => { }, success => finished = success);
        Engine.Frames(3);
        Assert.False(finished);
    }

    [Fact]
    public void InterstitialsWaitForTheCooldownAndStopOnceAdsAreRemoved()
    {
        var lines = new List<string>();
        // Engine output lines are captured. An interstitial counts as shown when its load message
        // is logged.
        Engine.Output = lines.Add;
        StartScreen();
        bool Shown()
        {
            lines.Clear();
            GlobalFunction.showInterstitialAds();
            return lines.Contains("HandleInterstitialLoaded event received.");
        }
        // Right after start-up the cooldown has not passed, so nothing is shown.
        Assert.False(Shown());
        Engine.Wait(31);
        Assert.True(Shown());
        // Showing an interstitial restarts the cooldown, so an immediate second call shows
        // nothing.
        Assert.False(Shown());
        Engine.Wait(31);
        // After another 31 seconds, the remove-ads flag alone blocks the interstitial.
        PlayerPrefs.SetInt("RemoveAds", 1);
        Assert.False(Shown());
    }
}
