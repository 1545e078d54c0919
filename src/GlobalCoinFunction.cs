using System;
using Firebase.RemoteConfig;
using UnityEngine;

/// <summary>
/// Shop prices published through Remote Config, each a JSON value under its own key. A request
/// answers only when a value is published; otherwise it never answers and the shops keep their
/// stored or built-in prices.
/// </summary>
public static class GlobalCoinFunction
{
    [Serializable]
    public class ShopCoinInformation
    {
        public int BestPriceIndex;
        public int MostPopularIndex;
        public ShopCoinItem[] items;
    }

    [Serializable]
    public class ShopCoinItem
    {
        public int coin;
        public int freecoin;
        public string price;
    }

    [Serializable]
    public class ShopDiamondInformation
    {
        public DiamondItem[] items;
    }

    [Serializable]
    public class DiamondItem
    {
        public int Diamond;
        public int FreeDiamond;
        public string IAP;
    }

    [Serializable]
    public class ChestItem
    {
        public int Coin;
        public float ArmorPercentage;
        public int DiamondPrice;
    }

    /// <summary>
    /// Prices of one armor; row a-1 belongs to armor a.
    /// </summary>
    [Serializable]
    public class ArmorItem
    {
        public int Coin;
        public int VideoView;
        public string IAP;
        public int DiamondPrice;
        public float IAPSale;
        public string Saled_IAP;
    }

    [Serializable]
    private class PackageItem
    {
        public string oldPrice;
        public string saled_price;
        public int sale_percentage;
    }

    /// <summary>
    /// JSON has no bare arrays for JsonUtility, so lists come, and are saved, as {"items":[...]}.
    /// </summary>
    [Serializable]
    public class ItemList<T>
    {
        public T[] items;
    }

    /// <summary>
    /// Keys: "shop_coin", "shop_diamond" (objects), "shop_chest", "shop_armor", "shop_package"
    /// ({"items":[...]}).
    /// </summary>
    private static bool requestValue(string key, out string json)
    {
        ConfigValue value = FirebaseRemoteConfig.DefaultInstance.GetValue(key);
        json = value.StringValue;
        return value.Source == ValueSource.RemoteValue && !string.IsNullOrEmpty(json);
    }

    public static void requestShopCoinValue(Action<ShopCoinInformation> onValue)
    {
        string json;
        if (requestValue("shop_coin", out json))
        {
            onValue(JsonUtility.FromJson<ShopCoinInformation>(json));
        }
    }

    public static void requestShopDiamondValue(Action<ShopDiamondInformation> onValue)
    {
        string json;
        if (requestValue("shop_diamond", out json))
        {
            onValue(JsonUtility.FromJson<ShopDiamondInformation>(json));
        }
    }

    public static void requestChestValue(Action<ChestItem[]> onValue)
    {
        string json;
        if (requestValue("shop_chest", out json))
        {
            onValue(JsonUtility.FromJson<ItemList<ChestItem>>(json).items);
        }
    }

    public static void requestShopArmorValue(Action<ArmorItem[]> onValue)
    {
        string json;
        if (requestValue("shop_armor", out json))
        {
            onValue(JsonUtility.FromJson<ItemList<ArmorItem>>(json).items);
        }
    }

    public static void requestShopPackageValue(Action<ShopPackageFunction.Information[]> onValue)
    {
        string json;
        if (requestValue("shop_package", out json))
        {
            PackageItem[] items = JsonUtility.FromJson<ItemList<PackageItem>>(json).items;
            ShopPackageFunction.Information[] informations = new ShopPackageFunction.Information[items.Length];
            for (int i = 0; i < items.Length; i++)
            {
                informations[i] = new ShopPackageFunction.Information()
                {
                    oldPrice = items[i].oldPrice,
                    saled_price = items[i].saled_price,
                    sale_percentage = items[i].sale_percentage,
                };
            }
            onValue(informations);
        }
    }
}
