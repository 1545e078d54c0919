using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills each pack's coin, bonus and price text from ShopCoinPref, with children in the same order
/// as the items.
/// </summary>
public class ShopCoinPriceUpdate : MonoBehaviour
{
    public Transform items;
    // Use this for initialization
    void Start()
    {
        UpdatePrice();
    }


    public void UpdatePrice()
    {
        for (int i = 0; i < items.childCount; i++)
        {
            var child = items.GetChild(i);
            var id = child.GetSiblingIndex();
            var ShopCoinItem = ShopCoinPref.coinsInformation.items[id];

            Text coin = child.Find("Preview/NumberOfCoin").GetComponentInChildren<Text>();
            Text BonusCoin = child.Find("Preview/Bonus Coin").GetComponentInChildren<Text>();
            Text price = child.Find("Preview/Buy/Text").GetComponent<Text>();

            // Badges are only ever switched on here, never off.
            if (ShopCoinPref.coinsInformation.BestPriceIndex == id)
            {
                child.Find("Preview/Best Price").gameObject.SetActive(true);
            }

            if (ShopCoinPref.coinsInformation.MostPopularIndex == id)
            {
                child.Find("Preview/Most Popular").gameObject.SetActive(true);
            }


            var numberOfCoin = ShopCoinItem.coin;
            var numberFreeCoin = ShopCoinItem.freecoin;

            // Matches the first-purchase doubling granted in ShopCoinController.
            if(!ShopCoinFirstBuyController.isIDHadBought(id))
            {
                numberFreeCoin = numberOfCoin;
            }

            if (numberFreeCoin > 0)
            {
                coin.text = numberOfCoin + " COINS";
                BonusCoin.text = "BONUS +" + numberFreeCoin;
            }
            else
            {
                coin.text = numberOfCoin + " COINS";
                BonusCoin.text = string.Empty;
            }
            price.text = ShopCoinItem.price;
            // A handler is added on every UpdatePrice call, so handlers pile up. The this-check
            // skips handlers left behind by destroyed shops.
            ShopCoinPref.onCoinValueChanged += delegate ()
            {
                if (this != null && coin != null && price != null)
                {
                    // After a remote update, the shown bonus is the item's freecoin without
                    // first-purchase doubling, and numberOfCoin keeps its earlier value.
                    numberFreeCoin = ShopCoinItem.freecoin;
                    if (numberFreeCoin > 0)
                    {
                        coin.text = numberOfCoin + " COINS";
                        BonusCoin.text = "BONUS +" + numberFreeCoin;
                    }
                    else
                    {
                        coin.text = numberOfCoin + " COINS";
                        BonusCoin.text = string.Empty;
                    }
                    price.text = ShopCoinItem.price;
                }
            };
        }

    }
}
