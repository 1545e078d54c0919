/*
 * Displays one gift slot in one of three looks chosen by the popup: a live countdown, a ticked
 * reward, or a static wait time. Countdowns are CountdownController components added at runtime to
 * the time label, and they are removed when the slot changes to a countdown or static look.
 * Dimming is a separate call that only lowers the canvas group alpha.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class OnlineGiftItemController : MonoBehaviour
{
    public Text time;
    public Text description;
    public Transform tick;
    public Action onCountdownCompleted;
    public CanvasGroup canvasGroup;

    void Start()
    {

    }

    /// <summary>
    /// Old countdowns are destroyed first, so a redraw does not stack timers that each call
    /// onCompleted. The new countdown ignores time scale.
    /// </summary>
    public void setCountdown(float duration, Action onCompleted)
    {
        canvasGroup.alpha = 1.0f;

        foreach (CountdownController com in time.GetComponentsInChildren<CountdownController>())
        {
            Destroy(com);
        }
        CountdownController countdown = time.gameObject.AddComponent<CountdownController>();
        countdown.useTimeScale = false;
        countdown.duration = duration;
        tick.gameObject.SetActive(false);
        countdown.onCountFinish.AddListener(() =>
        {
            if (onCompleted != null) onCompleted();
        });
    }

    public void setRewarded()
    {
        canvasGroup.alpha = 1.0f;
        time.gameObject.SetActive(false);
        tick.gameObject.SetActive(true);
    }

    public void setDisable()
    {
        canvasGroup.alpha = 0.5f;
    }

    public void setUnCountdown(int itemID)
    {
        canvasGroup.alpha = 1.0f;
        time.gameObject.SetActive(true);
        tick.gameObject.SetActive(false);
        // The itemID indexes OnlineGiftList.packagesTime, so it must be in range there.
        time.text = CountdownController.secondsToString(OnlineGiftList.packagesTime[itemID]);
        foreach (CountdownController com in time.GetComponentsInChildren<CountdownController>())
        {
            Destroy(com);
        }
    }
}
