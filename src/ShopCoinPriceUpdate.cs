/*
 * Fills each pack row's coin, bonus and price texts from ShopCoinPref. It also builds one combined
 * handler that rewrites those texts when remote pack values arrive. Each call replaces the
 * previously registered handler, and OnDestroy removes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopCoinPriceUpdate : MonoBehaviour
{
    public Transform items;
    System.Action onCoinValueChanged;
    // Use this for initialization
    void Start()
    {
        UpdatePrice();
    }


    public void UpdatePrice()
    {
        // The previous combined handler is removed and cleared before the new one is built, so
        // repeated calls never stack handlers.
        ShopCoinPref.onCoinValueChanged -= onCoinValueChanged;
        onCoinValueChanged = null;
        for (int i = 0; i < items.childCount; i++)
        {
            var child = items.GetChild(i);
            // The row's sibling index selects the pack item, so the rows must not outnumber the
            // items.
            var id = child.GetSiblingIndex();
            var ShopCoinItem = ShopCoinPref.coinsInformation.items[id];

            Text coin = child.Find("Preview/NumberOfCoin").GetComponentInChildren<Text>();
            Text BonusCoin = child.Find("Preview/Bonus Coin").GetComponentInChildren<Text>();
            Text price = child.Find("Preview/Buy/Text").GetComponent<Text>();

            if (ShopCoinPref.coinsInformation.BestPriceIndex == id)
            {
                // The Best Price and Most Popular badges are only switched on here. A row that
                // loses a badge keeps it.
                child.Find("Preview/Best Price").gameObject.SetActive(true);
            }

            if (ShopCoinPref.coinsInformation.MostPopularIndex == id)
            {
                child.Find("Preview/Most Popular").gameObject.SetActive(true);
            }


            var numberOfCoin = ShopCoinItem.coin;
            var numberFreeCoin = ShopCoinItem.freecoin;

            if(!ShopCoinFirstBuyController.isIDHadBought(id))
            {
                // Before the first purchase the bonus doubles the pack. For example, 11000 coins
                // shows "BONUS +11000". Once bought, a freecoin of 0 leaves the bonus text empty.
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
            // Each UpdatePrice call replaces the handlers of the last one; they are removed when
            // the shop is destroyed.
            onCoinValueChanged += delegate ()
            {
                // Unity objects that were destroyed compare equal to null, so the handler does
                // nothing after the shop or its texts are gone.
                if (this != null && coin != null && price != null)
                {
                    // After a remote update, the item is read again, with the same first-purchase
                    // doubling as above.
                    ShopCoinItem = ShopCoinPref.coinsInformation.items[id];
                    numberOfCoin = ShopCoinItem.coin;
                    numberFreeCoin = ShopCoinFirstBuyController.isIDHadBought(id) ? ShopCoinItem.freecoin : numberOfCoin;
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
        ShopCoinPref.onCoinValueChanged += onCoinValueChanged;
    }

    void OnDestroy()
    {
        // Removing the handler on destroy stops ShopCoinPref from keeping a reference to this
        // object.
        ShopCoinPref.onCoinValueChanged -= onCoinValueChanged;
    }
}
