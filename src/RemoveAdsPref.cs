/*
 * Reports ads as off when the saved flag is 1 or VIP membership is set, and records a purchase.
 * Removing ads also turns ads off and calls OnRemoveAd, which starts as an empty action so it can
 * be called without a null check.
 */
using UnityEngine;
using System;

public static class RemoveAdsPref
{
    public static Action OnRemoveAd = () =>
    {
    };

    private static string RemoveAdsKey = "RemoveAds";

    public static bool IsAdRemoved()
    {
        return PlayerPrefs.GetInt(RemoveAdsKey, 0) == 1 || GamePref.isVipMember.getValue();
    }

    public static void RemoveAds()
    {
        PlayerPrefs.SetInt(RemoveAdsKey, 1);
        PlayerPrefs.Save();
        GlobalFunction.showAds(false);
        OnRemoveAd();
    }
}
