/*
 * Saves whether purchases were restored, and provides grant helpers for coins, diamonds, item
 * packages, characters and ad removal. Each helper changes saved state first, then redraws the
 * matching views found in the scene.
 */
using UnityEngine;
using System;

public static class RestorePurchasePref
{
    private static string RestorePurchaseKey = "RestorePurchase";

    public static bool isRestoredPurchase()
    {
        return PlayerPrefs.GetInt(RestorePurchaseKey, 0) == 1;
    }

    public static void setPurchaseRestored()
    {
        // Redrawing right after saving makes each visible restore button destroy itself.
        PlayerPrefs.SetInt(RestorePurchaseKey, 1);
        PlayerPrefs.Save();
        RestorePurchaseButtonController.UpdateUIAll();
    }

    public static void AddCoin(int number)
    {
        GamePref.addCoin(number);
        CoinController.UpdateUIAll();
    }

    public static void AddDiamond(int number)
    {
        GamePref.addDiamond(number);
        DiamondController.UpdateUIAll();
    }

    public static void ActiveItemPackage(ShopItemPackagesPref.ItemPackageInfo package)
    {
        package.script.buyPackage();
        foreach (ShopItemPackageController Controller in UnityEngine.Object.FindObjectsOfType<ShopItemPackageController>())
        {
            Controller.UpdateView();
        }

    }

    public static void ActiveCharacter(ShopArmorList.Armor Character)
    {
        Character.pref.buy();
        ShopArmorItemController.UpdateUIAll();
    }

    /// <summary>
    /// Buttons already in the scene are destroyed directly, because they only check the flag in
    /// Awake.
    /// </summary>
    public static void RemoveAds()
    {
        RemoveAdsPref.RemoveAds();
        foreach (RemoveAdsButtonController button in UnityEngine.Object.FindObjectsOfType<RemoveAdsButtonController>())
        {
            UnityEngine.Object.Destroy(button.gameObject);
        }
    }
}
