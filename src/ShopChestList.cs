/*
 * Builds the chest catalogue lazily with default values, then overrides them from the saved price
 * list. It also asks GlobalCoinFunction for new values, which are saved and applied when its
 * callback runs. Stored chest counts live in ShopChestPref, keyed by each chest's index. The VIP
 * chest sits outside the array with index 3, so getAvailableChest never returns it.
 */
using UnityEngine;

public static class ShopChestList
{
    static ShopChestList.Chest[] _chests;
    public static ShopChestList.Chest[] chests
    {
        get
        {
            if(_chests == null)
            {
                // _chests is set before the price update, which reads chests again. That nested
                // read returns this array instead of building another.
                _chests = new ShopChestList.Chest[]
                {
                    new ShopChestList.Chest()
                    {
                        index = 0,
                        NameID = "Chest 1",
                        Name = "Chest 1",
                        RewardCoin = 1000,
                        RewardChampion = 20f,
                        ResourceImage = "Chest 1",
                        price = 100
                    },
                    new ShopChestList.Chest()
                    {
                        index = 1,
                        NameID = "Chest 2",
                        Name = "Chest 2",
                        RewardCoin = 2500,
                        RewardChampion = 40f,
                        ResourceImage = "Chest 2",
                        price = 200
                    },
                    new ShopChestList.Chest()
                    {
                        index = 2,
                        NameID = "Chest 3",
                        Name = "Chest 3",
                        RewardCoin = 4000,
                        RewardChampion = 60f,
                        ResourceImage = "Chest 3",
                        price = 300
                    }
                };
                updatePriceInformation(getPriceInformation());
                // The result replaces both the saved copy and the live values whenever the
                // callback runs.
                GlobalCoinFunction.requestChestValue((informations) =>
                {
                    setPriceInformation(informations);
                });
            }
            return _chests;
        }
    }
    private static string ChestPriceKey = "ChestPrice";
    public static GlobalCoinFunction.ChestItem[] getPriceInformation()
    {
        // The ?. keeps a null parse result from throwing. A null or empty list becomes an empty
        // array, so callers can loop without checks.
        GlobalCoinFunction.ChestItem[] informations = JsonUtility.FromJson<GlobalCoinFunction.ItemList<GlobalCoinFunction.ChestItem>>(PlayerPrefs.GetString(ChestPriceKey, string.Empty))?.items;
        if(informations == null || informations.Length == 0)
        {
            return new GlobalCoinFunction.ChestItem[0];
        }
        return informations;
    }

    public static void setPriceInformation(GlobalCoinFunction.ChestItem[] chests)
    {
        PlayerPrefs.SetString(ChestPriceKey, JsonUtility.ToJson(new GlobalCoinFunction.ItemList<GlobalCoinFunction.ChestItem> { items = chests }));
        PlayerPrefs.Save();
        updatePriceInformation(chests);
    }

    private static void updatePriceInformation(GlobalCoinFunction.ChestItem[] informations)
    {
        // Entries pair with chests by position, and extras on either side are ignored. Two entries
        // update chests 0 and 1 and leave chest 2 on its defaults.
        for (int i = 0; i < Mathf.Min(chests.Length, informations.Length); i++)
        {
            chests[i].RewardCoin = informations[i].Coin;
            chests[i].RewardChampion = informations[i].ArmorPercentage;
            chests[i].price = informations[i].DiamondPrice;
        }
    }

    public static ShopChestList.Chest getAvailableChest()
    {
        foreach(ShopChestList.Chest chest in chests)
        {
            if (chest.getNumber() > 0)
            {
                return chest;
            }
        }
        return null;
    }

    public class Chest
    {
        public int index;
        public string NameID;
        public string Name;
        public string ResourceImage;
        public int RewardCoin;
        public float RewardChampion;
        public int price;

        /// <summary>
        /// Counts are stored per index, so Chest objects sharing an index share one count.
        /// </summary>
        public int getNumber()
        {
            return ShopChestPref.getChest(index);
        }

        public void addNumber(int add)
        {
            ShopChestPref.addChest(index, add);
        }

        public void Open()
        {
            OpenChestPopupController.OpenChest(this);
        }

        public Sprite getImage()
        {
            return Resources.Load<Sprite>(ResourceImage);
        }

        public Sprite getImageOpen()
        {
            // For example, "Chest 2" loads "Chest 2 Open".
            return Resources.Load<Sprite>(ResourceImage + " Open");
        }
    }

    /// <summary>
    /// Shares the "Chest 3" image but keeps its own stored count under index 3.
    /// </summary>
    public static Chest VIPChest = new Chest()
    {
        index = 3,
        NameID = "VIP Chest",
        Name = "VIP Chest",
        RewardCoin = 500,
        RewardChampion = 0f,
        ResourceImage = "Chest 3",
        price = 100
    };
}
