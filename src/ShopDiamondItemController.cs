/*
 * Shows one diamond pack, chosen by ItemID from ShopDiamondPref's table. After a successful
 * purchase callback it credits the base plus the free diamonds, refreshes the diamond displays and
 * plays the parent's coin sound.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShopDiamondItemController : MonoBehaviour {
    public int ItemID;

    public Text DiamondNumber;
    public Text FreeDiamondNumber;
    public Text Price;

    // Start is called before the first frame update
    void Start() {

    }

    private void OnEnable() {
        var info = ShopDiamondPref.diamonds.items[ItemID];
        DiamondNumber.text = info.Diamond.ToString() + " " + GameLanguage.getText("ShopDiamondItemName");
        FreeDiamondNumber.text = String.Format(GameLanguage.getText("ShopDiamondFreeDiamond"), info.FreeDiamond);
        Price.text = info.IAP;
    }

    public void ButtonClick() {
        var itemInfo = ShopDiamondPref.diamonds.items[ItemID];
        GlobalFunction.purchaseDiamond(itemInfo, (success) => {
            if (success) {
                // For example, a pack of 500 with 25 free adds 525.
                GamePref.addDiamond(itemInfo.Diamond+ itemInfo.FreeDiamond);
                DiamondController.UpdateUIAll();
                GetComponentInParent<ShopCoinController>().BuyCoinSound();
            }
        });

    }
}
