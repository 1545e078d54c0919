using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offers one shop bundle at its sale price; items lists the bundle contents by name and only the
/// ones in the bundle's salePopupItems are shown.
/// </summary>
public class SalePopupController : MonoBehaviour
{
    public Popup popup;
    public Text title;
    public Image image;
    public Text oldPrice;
    public Text newPrice;
    public Text salePercentage;
    public Transform items;

    [NonSerialized]
    public int packageID;

    private ShopItemPackagesPref.ItemPackageInfo package
    {
        get { return ShopItemPackagesPref.packages[packageID]; }
    }

    void Start()
    {
        title.text = package.title;
        image.sprite = package.image;
        oldPrice.text = package.script.oldPrice();
        newPrice.text = package.script.newPrice();
        salePercentage.text = "" + package.script.sale() + "%";
        foreach (Transform item in items)
        {
            item.gameObject.SetActive(package.salePopupItems.Contains(item.name));
        }
    }

    /// <summary>
    /// The bundle is granted only after the purchase reports success.
    /// </summary>
    public void BuyButton()
    {
        GlobalFunction.purchaseItemsPackage(packageID, (success) =>
        {
            if (success)
            {
                package.script.buyPackage();
                foreach (ShopItemPackageController item in FindObjectsOfType<ShopItemPackageController>())
                {
                    item.UpdateView();
                }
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

    /// <summary>
    /// A sale of 0 or 100 percent means no discount, as in the shop.
    /// </summary>
    private static bool isOnSale(ShopPackageInterface script)
    {
        int sale = script.sale();
        return script.hasSale && sale != 0 && sale != 100;
    }

    /// <summary>
    /// The first bundle still buyable and on sale; with force, the first one still buyable.
    /// Returns -1 when there is none.
    /// </summary>
    private static int getSalePackage(bool force)
    {
        for (int i = 0; i < ShopItemPackagesPref.packages.Length; i++)
        {
            ShopPackageInterface script = ShopItemPackagesPref.packages[i].script;
            if (script.isAvailableToBuy() && (force || isOnSale(script)))
            {
                return i;
            }
        }
        return -1;
    }

    public static bool isHasSale()
    {
        return getSalePackage(false) >= 0;
    }

    /// <summary>
    /// Without force nothing opens unless a bundle is on sale.
    /// </summary>
    public static SalePopupController showSalePopup(bool force)
    {
        int id = getSalePackage(force);
        if (id < 0)
        {
            return null;
        }
        SalePopupController controller = UniGOFunc.InstantiatePopupAdsSize<SalePopupController>("Sale Popup");
        controller.packageID = id;
        return controller;
    }
}
