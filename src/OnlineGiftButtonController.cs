/*
 * Drives the online-gift button outside the popup. On Start, and again each time its countdown
 * finishes, it reads the index of today's next gift and the unscaled time since the last claim.
 * From these it either spawns a countdown to that gift, lights the mark when the gift is ready, or
 * hides the mark once every gift is claimed.
 */
using UnityEngine;

public class OnlineGiftButtonController : MonoBehaviour
{
    public CountdownController countdownPrefab;
    public Transform mark;

    CountdownController countdown;

    void Awake()
    {
        // The prefab is only a template that stays hidden. Clones made from it start inactive too,
        // which is why UpdateUI switches each clone on.
        countdownPrefab.gameObject.SetActive(false);
    }

    void Start()
    {
        UpdateUI();
    }

    public void showOnlineGift()
    {
        OnlineGiftController.show();
    }

    public void UpdateUI()
    {
        // Removes the previous clone, so repeated calls leave a single visible countdown. This
        // includes the call made by the clone's own finish event.
        if (countdown != null) Destroy(countdown.gameObject);
        int giftCount = OnlineGiftPref.getGiftID();
        if (giftCount >= OnlineGiftList.packagesTime.Length)
        {
            mark.gameObject.SetActive(false);
            return;
        }
        float duration = OnlineGiftList.packagesTime[giftCount];
        float time = OnlineGiftPref.getOnlineGiftTime();
        if (duration >= time)
        {
            countdown = Instantiate(countdownPrefab, countdownPrefab.transform.parent, false);
            // Example: with 600 s required and 450 s elapsed, the countdown runs for 150 s.
            countdown.duration = Mathf.Max(duration - time, 0.0f);
            countdown.onCountFinish.AddListener(() =>
            {
                UpdateUI();
            });
            countdown.gameObject.SetActive(true);
            mark.gameObject.SetActive(false);
        }
        else
        {
            mark.gameObject.SetActive(true);
        }
    }
}
