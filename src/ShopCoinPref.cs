/*
 * Caches the shop's coin-pack information. The first access loads it from PlayerPrefs JSON, or
 * from built-in defaults. It also asks GlobalCoinFunction for fresh values. When they arrive, they
 * replace the cache, are saved back to PlayerPrefs and raise onCoinValueChanged so the displayed
 * prices can refresh.
 */
using System;
using UnityEngine;
using ShopCoinInformation = GlobalCoinFunction.ShopCoinInformation;
using ShopCoinItem = GlobalCoinFunction.ShopCoinItem;

public static class ShopCoinPref
{
    static ShopCoinInformation _coinsInformation;
    public static ShopCoinInformation coinsInformation
    {
        get
        {
            if (_coinsInformation == null)
            {
                // getCoinsInformation never returns null, so the remote request is made only on
                // the first access.
                _coinsInformation = getCoinsInformation();
                GlobalCoinFunction.requestShopCoinValue(delegate (ShopCoinInformation info)
                {
                    // The remote result replaces the cache even after earlier reads, so later
                    // reads see the new packs.
                    _coinsInformation = info;
                    setCoinInformation(info);
                    onCoinValueChanged();
                });
            }
            return _coinsInformation;
        }
    }


    /// <summary>
    /// It starts as an empty delegate, so invoking it works with no subscribers.
    /// </summary>
    public static Action onCoinValueChanged = () => { };

    public static ShopCoinInformation getCoinsInformation()
    {
        ShopCoinInformation rs = JsonUtility.FromJson<ShopCoinInformation>(PlayerPrefs.GetString(coinInformationKey));
        // When the stored JSON gives no object or no item array, five default packs are used.
        // BestPriceIndex 4 and MostPopularIndex 1 index into that array.
        if (rs == null || rs.items == null)
        {
            rs = new ShopCoinInformation()
            {
                BestPriceIndex = 4,
                MostPopularIndex = 1,
                items = new ShopCoinItem[] {
                    new ShopCoinItem
                    {
                        coin = 3500,
                        freecoin = 0,
                        price = "0.99 $",
                    },
                    new ShopCoinItem
                    {
                        coin = 11000,
                        freecoin = 0,
                        price = "2.99 $",
                    },
                    new ShopCoinItem
                    {
                        coin = 19000,
                        freecoin = 0,
                        price = "4.99 $",
                    },
                     new ShopCoinItem()
                    {
                        coin = 40000,
                        freecoin = 0,
                        price = "9.99 $",
                    },
                    new ShopCoinItem()
                    {
                        coin = 210000,
                        freecoin = 0,
                        price = "39.99 $",
                    }

                }
            };
        }

        return rs;
    }

    static string coinInformationKey = "CoinInformation";

    public static void setCoinInformation(ShopCoinInformation information)
    {
        // The whole object is stored as JSON under "CoinInformation" and saved at once.
        PlayerPrefs.SetString(coinInformationKey, JsonUtility.ToJson(information));
        PlayerPrefs.Save();
    }
}
