/*
 * Popup shown when a bet is unaffordable: it fills in the required amount and can open the coin
 * shop, which is created on first use and reused afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using socketplugin;

public class OnlineSelectBetNotEnoughCoinController : MonoBehaviour
{
    public Text Description;
    public Popup popup;

    ShopCoinController shopCoin;

    void Start()
    {
        
    }

    public void show(int index)
    {
        // Index 0 stands for the single bet (1000); any other index shows 5000.
        int betCoin = (index == 0) ? 1000 : 5000;
        Description.text=string.Format(GameLanguage.getText("OnlineNECDescription"),betCoin);
        popup.show();
    }

    public void showShopCoin()
    {
        if(shopCoin == null){
            shopCoin = Instantiate(Resources.Load<ShopCoinController>("ShopCoins"),UniGOFunc.upperCanvas().transform,false);
        }
        shopCoin.show(1);
        popup.hide();
    }
}
