/*
 * Supplies the diamond pack table, loaded lazily from PlayerPrefs JSON with a built-in fallback,
 * and replaced and saved when requestShopDiamondValue answers.
 */
using System;
using UnityEngine;

public static class ShopDiamondPref {
    private static String DiamondPriceKey = "DiamondPrice";

    private static GlobalCoinFunction.ShopDiamondInformation _diamonds;
    public static GlobalCoinFunction.ShopDiamondInformation diamonds {
        get {
            // On first access it returns the saved or default table at once and asks for fresh
            // values. When the callback arrives, it replaces the cached table and saves it, so
            // later reads and later launches use the new values.
            if (_diamonds == null) {
                _diamonds = getPriceInformation();
                GlobalCoinFunction.requestShopDiamondValue((informations) => {
                    _diamonds = informations;
                    setPriceInformation(informations);
                });
            }
            return _diamonds;
        }
    }
    public static GlobalCoinFunction.ShopDiamondInformation getPriceInformation() {
        var information = JsonUtility.FromJson<GlobalCoinFunction.ShopDiamondInformation>(PlayerPrefs.GetString(DiamondPriceKey, String.Empty));
        // Anything unusable in storage, whether no object, no items array or an empty one, falls
        // back to a fixed five-pack table.
        if (information == null || information.items == null || information.items.Length == 0) {
            return new GlobalCoinFunction.ShopDiamondInformation {
                items = new GlobalCoinFunction.DiamondItem[] {
                    new GlobalCoinFunction.DiamondItem {
                        Diamond = 200,
                        FreeDiamond = 0,
                        IAP = "1.99 $"
                    },
                    new GlobalCoinFunction.DiamondItem {
                        Diamond = 500,
                        FreeDiamond = 25,
                        IAP = "4.99 $"
                    },
                    new GlobalCoinFunction.DiamondItem {
                        Diamond = 1000,
                        FreeDiamond = 100,
                        IAP = "9.99 $"
                    },
                    new GlobalCoinFunction.DiamondItem {
                        Diamond = 2500,
                        FreeDiamond = 375,
                        IAP = "25.99 $"
                    },
                    new GlobalCoinFunction.DiamondItem {
                        Diamond = 10000,
                        FreeDiamond = 2000,
                        IAP = "94.99 $"
                    }
                }
            };
        }
        return information;
    }

    public static void setPriceInformation(GlobalCoinFunction.ShopDiamondInformation diamonds) {
        // Stored as JSON so getPriceInformation can read it back with JsonUtility.
        PlayerPrefs.SetString(DiamondPriceKey, JsonUtility.ToJson(diamonds));
        PlayerPrefs.Save();
    }
}
