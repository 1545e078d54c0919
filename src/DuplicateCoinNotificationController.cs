/*
 * Offers the first coin pack not yet bought at double coins. ShowNotification asks
 * DuplicateCoinNotificationPref for that pack and returns null when none is left. Otherwise it
 * creates the popup and sets packageID before Start runs, and Start reads that pack's coins and
 * price into the texts. BuyButton starts the store purchase and pays only in its success listener.
 * Disabling the object destroys it, so each notification is a new instance.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Offers the first-purchase double coins on one coin pack.
/// </summary>
public class DuplicateCoinNotificationController : MonoBehaviour
{
    public Popup popup;
    public Text coin;
    public Text doubleCoin;
    public Text price;

    /// <summary>
    /// Not saved with the prefab; ShowNotification sets it right after instantiation, and both
    /// Start and BuyButton index the coin pack list with it.
    /// </summary>
    [NonSerialized]
    public int packageID;

    void Start()
    {
        GlobalCoinFunction.ShopCoinItem item = ShopCoinPref.coinsInformation.items[packageID];
        coin.text = item.coin.ToString();
        doubleCoin.text = (item.coin * 2).ToString();
        price.text = item.price;
    }

    /// <summary>
    /// On success the first purchase pays the pack's coins twice, as in the coin shop.
    /// </summary>
    public void BuyButton()
    {
        UnityEvent onSuccess = new UnityEvent();
        onSuccess.AddListener(() =>
        {
            GlobalCoinFunction.ShopCoinItem item = ShopCoinPref.coinsInformation.items[packageID];
            // Marking the pack bought moves the offer on: once pack 0 is marked,
            // getDuplicatePackage returns 1 if pack 1 is still unbought.
            ShopCoinFirstBuyController.setIDHadBought(packageID);
            GamePref.addCoin(item.coin * 2);
            ArchievementList.instance.addBuyCoinsAchievement(1);
            CoinController.UpdateUIAll();
            ShopCoinController.ItemBuySound();
            popup.hide();
        });
        GlobalFunction.purchase(packageID, onSuccess);
    }

    public void CloseButton()
    {
        popup.hide();
    }

    void OnDisable()
    {
        Destroy(gameObject);
    }

    public static bool isNotificationAvailable()
    {
        return DuplicateCoinNotificationPref.getDuplicatePackage() >= 0;
    }

    public static DuplicateCoinNotificationController ShowNotification()
    {
        int id = DuplicateCoinNotificationPref.getDuplicatePackage();
        // -1 means every pack has been bought, so callers get null and must check for it.
        if (id < 0)
        {
            return null;
        }
        DuplicateCoinNotificationController controller = UniGOFunc.InstantiatePopupAdsSize<DuplicateCoinNotificationController>("Duplicate Coin Notification");
        controller.packageID = id;
        return controller;
    }
}
