/*
 * Shows the daily online-gift popup as one cached instance and lets the player claim the next gift
 * once enough unscaled time has passed since the last claim. UpdateUI lays out each item by
 * comparing its position with the claimed-gift index: earlier items are ticked and dimmed, the
 * current one is ticked or counting down, and later ones show their full wait and are dimmed. A
 * claim applies the reward, advances the index, restarts the timer and redraws this popup and
 * every gift button in the scene. A rewarded-video path grants the same claim without the time
 * check.
 */
using UnityEngine;

public class OnlineGiftController : MonoBehaviour
{
    public Popup popup;
    public OnlineGiftItemController[] items;
    public Transform collectButton;
    public Transform freeCollectButton;

    /// <summary>
    /// Cached popup. When the object is destroyed, Unity's overloaded null check makes show build a
    /// new one.
    /// </summary>
    static OnlineGiftController onlineGiftController;

    /// <summary>
    /// True only during the UpdateUI call that follows a timed claim. During that call, the collect
    /// button is swapped for the ad-based free one.
    /// </summary>
    bool freeButton = false;

    void Start()
    {

    }

    void OnEnable()
    {
    }

    public static void show()
    {
        if (onlineGiftController == null) onlineGiftController = UniGOFunc.InstantiatePopupAdsSize<OnlineGiftController>("Online Gift");
        // Cleared so that a newly opened popup shows the normal collect layout.
        onlineGiftController.freeButton = false;
        onlineGiftController.UpdateUI();
        onlineGiftController.popup.show();
    }

    public void UpdateUI()
    {
        // This value indexes packagesTime below, so items must not outnumber its entries.
        int giftCount = OnlineGiftPref.getGiftID();
        // đã mở hết giftbox
        if (giftCount >= items.Length)
        {
            // Every item is ticked and none is dimmed here, and neither button shows.
            foreach (OnlineGiftItemController item in items)
            {
                item.setRewarded();
            }
            collectButton.gameObject.SetActive(false);
            freeCollectButton.gameObject.SetActive(false);
        }
        else
        {
            // Seconds of unscaled time since the last claim, or since app start if no claim was
            // made this session.
            float time = OnlineGiftPref.getOnlineGiftTime();
            // có thể mở giftbox
            if (time >= OnlineGiftList.packagesTime[giftCount])
            {
                // Ready layout: the current item shows its tick at full opacity, and the collect
                // button is enabled.
                for (int i = 0; i < items.Length; i++)
                {
                    if (i < giftCount)
                    {
                        items[i].setRewarded();
                        items[i].setDisable();
                    }
                    else if (i == giftCount)
                    {
                        items[i].setRewarded();
                    }
                    else
                    {
                        // Later items show their full wait as static text, with no countdown
                        // running.
                        items[i].setUnCountdown(i);
                        items[i].setDisable();
                    }
                }
                collectButton.gameObject.SetActive(true);
            }
            // chưa open
            else
            {
                for (int i = 0; i < items.Length; i++)
                {
                    if (i < giftCount)
                    {
                        items[i].setRewarded();
                        items[i].setDisable();
                    }
                    else if (i == giftCount)
                    {
                        // Example: 600 s required and 240 s elapsed gives a 360 s countdown. Its
                        // finish calls UpdateUI again, which switches the popup to the ready
                        // layout.
                        float duration = OnlineGiftList.packagesTime[giftCount] - time;
                        items[i].setCountdown(duration, () =>
                        {
                            UpdateUI();
                        });
                    }
                    else
                    {
                        items[i].setUnCountdown(i);
                        items[i].setDisable();
                    }
                }
                collectButton.gameObject.SetActive(false);
            }
            // Overrides whichever collect-button state the branches above chose.
            if (freeButton)
            {
                collectButton.gameObject.SetActive(false);
                freeCollectButton.gameObject.SetActive(true);
            }
            else
            {
                freeCollectButton.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Rechecks the index and elapsed time rather than trusting the visible button. When the wait
    /// is not met, it only redraws.
    /// </summary>
    public void CollectButton()
    {
        int giftCount = OnlineGiftPref.getGiftID();
        if (giftCount >= items.Length) return;
        float time = OnlineGiftPref.getOnlineGiftTime();
        if (time >= OnlineGiftList.packagesTime[giftCount])
        {
            OnlineGiftList.applyReward(giftCount);
            // The reward is applied for the current index before the index advances. The timer
            // restart makes the next gift wait its full time.
            OnlineGiftPref.addGiftID();
            OnlineGiftPref.resetOnlineGiftTime();
            // The refresh right after a claim offers the video claim of the next gift. The flag is
            // then cleared, so later refreshes return to the normal buttons.
            freeButton = true;
            UpdateUI();
            freeButton = false;
        }
        else
        {
            UpdateUI();
        }

        // Gift buttons elsewhere read the same prefs, so they are redrawn to start their new
        // countdowns.
        foreach (OnlineGiftButtonController Controller in FindObjectsOfType<OnlineGiftButtonController>())
        {
            Controller.UpdateUI();
        }
    }

    /// <summary>
    /// Claims the current gift after a successful rewarded video, with no wait check. The first
    /// callback is empty; only the result callback acts.
    /// </summary>
    public void FreeCollectButton()
    {
        GlobalFunction.itemVideoRewardAds(() =>
        {
        }, (success) =>
        {
            if (success)
            {
                int giftCount = OnlineGiftPref.getGiftID();
                // Read when the ad result arrives. Once every gift is claimed, nothing is granted.
                if (giftCount >= items.Length) return;
                OnlineGiftList.applyReward(giftCount);
                OnlineGiftPref.addGiftID();
                OnlineGiftPref.resetOnlineGiftTime();
                UpdateUI();
                foreach (OnlineGiftButtonController Controller in FindObjectsOfType<OnlineGiftButtonController>())
                {
                    Controller.UpdateUI();
                }
            }
        });
    }
}
