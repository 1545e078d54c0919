using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offers one character the player does not own, for purchase.
/// </summary>
public class BuyArmorNotificationController : MonoBehaviour
{
    public Popup popup;
    public Text title;
    public Image image;
    public Text OldIAP;
    public Text IAP;

    [NonSerialized]
    public int armorID;

    void Start()
    {
        ShopArmorList.Armor armor = ShopArmorList.armors[armorID];
        title.text = armor.name;
        image.sprite = armor.getImage();
        // A sale of 0 or 100 percent is treated as no sale, as in the shop.
        if (isOnSale(armor))
        {
            OldIAP.text = armor.IAP;
            IAP.text = armor.getIAPInfo().SalePrice;
            OldIAP.gameObject.SetActive(true);
        }
        else
        {
            OldIAP.gameObject.SetActive(false);
            IAP.text = armor.IAP;
        }
    }

    /// <summary>
    /// A successful purchase also equips the character.
    /// </summary>
    public void BuyButton()
    {
        ShopArmorList.Armor armor = ShopArmorList.armors[armorID];
        GlobalFunction.purchaseCharacter(armor, (success) =>
        {
            if (success)
            {
                armor.pref.buy();
                ShopArmorList.setCurrentArmor(armorID);
                ShopArmorItemController.UpdateUIAll();
                ShopCoinController.ItemBuySound();
                popup.hide();
            }
        });
    }

    public void CloseButton()
    {
        popup.hide();
    }

    void OnDisable()
    {
        Destroy(gameObject);
    }

    private static bool isOnSale(ShopArmorList.Armor armor)
    {
        if (armor.IAPSale == 0f || armor.IAPSale == 100f)
        {
            return false;
        }
        float salePercentage = armor.getIAPInfo().SalePercentage;
        return salePercentage != 0f && salePercentage != 100f;
    }

    /// <summary>
    /// Characters that can be offered: not owned, and not the free default at index 0.
    /// </summary>
    private static int[] getNotificationArmors()
    {
        return Enumerable.Range(0, ShopArmorList.armors.Length).Where(id => id != 0 && !ShopArmorList.armors[id].isHasBought()).ToArray();
    }

    private static int[] getSaleArmors()
    {
        return getNotificationArmors().Where(id => isOnSale(ShopArmorList.armors[id])).ToArray();
    }

    public static int GetNotificationLength()
    {
        return getNotificationArmors().Length;
    }

    public static bool isSaleNotification()
    {
        return getSaleArmors().Length > 0;
    }

    private static BuyArmorNotificationController showRandomArmor(int[] armorIDs)
    {
        if (armorIDs.Length == 0)
        {
            return null;
        }
        BuyArmorNotificationController controller = UniGOFunc.InstantiatePopupAdsSize<BuyArmorNotificationController>("Buy Armor Notification");
        controller.armorID = armorIDs[UnityEngine.Random.Range(0, armorIDs.Length)];
        return controller;
    }

    /// <summary>
    /// Shows a random character the player does not own.
    /// </summary>
    public static BuyArmorNotificationController ShowNotification()
    {
        return showRandomArmor(getNotificationArmors());
    }

    /// <summary>
    /// Shows a random character on sale that the player does not own.
    /// </summary>
    public static BuyArmorNotificationController ShowSaleNotification()
    {
        return showRandomArmor(getSaleArmors());
    }
}
