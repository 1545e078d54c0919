/*
 * Sells ad removal. On a successful purchase it hides the banner, saves the flag, adds 3500 coins,
 * destroys every remove-ads button, plays the buy sound and closes. The popup destroys itself
 * whenever it is disabled, so each showing builds a new one.
 */
using UnityEngine;
using UnityEngine.UI;

public class RemoveAdsPopupController : MonoBehaviour
{
    public Popup Popup;

    private int AddCoin = 3500;

    // Start is called before the first frame update
    void Start()
    {

    }

    public void BuyButton()
    {
        // The last-ad time is set before the purchase starts, whatever the outcome.
        ShowAds.Instance.setLastAdTime(Time.time);
        GlobalFunction.PurchaseRemoveAd((success) =>
        {
            if (success)
            {
                ShowAds.Instance.hideBanner();
                RemoveAdsPref.RemoveAds();
                GamePref.addCoin(AddCoin);
                CoinController.UpdateUIAll();
                foreach (RemoveAdsButtonController Removebutton in FindObjectsOfType<RemoveAdsButtonController>())
                {
                    Destroy(Removebutton.gameObject);
                }
                ShopCoinController.ItemBuySound();
                Popup.hide();
            }
        });
    }

    private void OnDisable()
    {
        Destroy(gameObject);
    }

    public static RemoveAdsPopupController ShowPopup()
    {
        return UniGOFunc.InstantiatePopupAdsSize<RemoveAdsPopupController>("Remove Ads Popup");
    }
}
