/*
 * Shows one randomly chosen bonus button on the online game-over screen. It hides the whole strip
 * once a bonus is used or ads are removed. Start subscribes to the static remove-ads event and
 * then picks the button, and OnDestroy removes that same stored handler. The diamond and coin
 * rewards are granted only when the rewarded video callback reports success. Each reward path ends
 * in HideBonusButton, which also moves the panel and bottom buttons into their layout without the
 * bonus row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using socketplugin;

public class OnlineGameOverBonusButtonController : MonoBehaviour
{
    public Transform DiamondAdsButton;
    public Transform CoinAdsButton;
    public Transform VIPButton;
    public Transform RemoveAdsButton;
    public Transform FreeSpinButton;

    public RectTransform PanelTransform;
    public RectTransform BottomButtons;

    /// <summary>
    /// Holds the exact delegate added to RemoveAdsPref.OnRemoveAd so OnDestroy removes that same
    /// instance; removing a freshly built lambda would not match it.
    /// </summary>
    Action onRemoveAd;

    void Start()
    {
        // The handler is removed in OnDestroy.
        RemoveAdsPref.OnRemoveAd += onRemoveAd = () => {
            // Unity's overloaded == treats a destroyed component as null, so a late event cannot
            // touch a destroyed object.
            if(this != null){
                HideBonusButton();
            }
        };
        UpdateUI();
    }

    void OnDestroy()
    {
        RemoveAdsPref.OnRemoveAd -= onRemoveAd;
    }

    public void HideBonusButton()
    {
        gameObject.SetActive(false);
        //摆正按钮的位置
        PanelTransform.anchoredPosition = new Vector2(PanelTransform.anchoredPosition.x, 1f);
        BottomButtons.anchoredPosition = new Vector2(BottomButtons.anchoredPosition.x, -226f);
    }

    void UpdateUI()
    {
        // Diamond, coin and free spin are always candidates, VIP only for non-members, and
        // remove-ads only while ads are still on, so the pool holds three to five buttons.
        List<Transform> buttons = new List<Transform>();
        buttons.Add(DiamondAdsButton);
        buttons.Add(CoinAdsButton);
        if (!GamePref.isVipMember.getValue())
            buttons.Add(VIPButton);
        if (!RemoveAdsPref.IsAdRemoved())
            buttons.Add(RemoveAdsButton);
        buttons.Add(FreeSpinButton);

        // Every button is hidden first, so only the one picked below is left visible.
        DiamondAdsButton.gameObject.SetActive(false);
        CoinAdsButton.gameObject.SetActive(false);
        VIPButton.gameObject.SetActive(false);
        RemoveAdsButton.gameObject.SetActive(false);
        FreeSpinButton.gameObject.SetActive(false);

        // The int overload of Random.Range excludes the upper bound, so with 4 candidates the
        // index is 0 to 3.
        buttons[UnityEngine.Random.Range(0, buttons.Count)].gameObject.SetActive(true);
    }

    public void DiamondAdsButtonClicked()
    {
        GlobalFunction.itemVideoRewardAds(()=>{},(bool success)=>{
            if (success)
            {
                // Success adds 20 diamonds; a failed or skipped video changes nothing and the
                // button stays visible.
                GamePref.addDiamond(20);
                DiamondController.UpdateUIAll(0, 0.6f);
                HideBonusButton();
            }
        });
    }

    public void CoinAdsButtonClicked()
    {
        GlobalFunction.itemVideoRewardAds(()=>{},(bool success)=>{
            if (success)
            {
                GamePref.addCoin(200L);
                CoinController.UpdateUIAll(0, 0.6f);
                HideBonusButton();
            }
        });
    }

    public void VIPButtonClicked()
    {
        VIPMemberPopupController.ShowPopup(()=>{
            // The popup's callback hides the bonus strip.
            HideBonusButton();//GameOver这里，点击Popup按钮, 隐藏 BonusButton
            });
    }

    public void RemoveAdsButtonClicked()
    {
        RemoveAdsPopupController.ShowPopup();
    }

    public void FreeSpinButtonClicked()
    {
        OnlineSceneManager.loadSelectMode();
    }
}
