using UnityEngine;

/// <summary>
/// Daily reward popup: collecting pays the first-play reward once per local calendar day.
/// </summary>
public class DailyRewardController : MonoBehaviour
{
    public Popup popup;

    public void CollectButton()
    {
        FirstPlayButtonController.Reward();
        popup.hide();
    }

    public void CloseButton()
    {
        popup.hide();
    }

    /// <summary>
    /// The popup is created fresh by ShowDailyReward each time, so hiding it destroys the instance.
    /// </summary>
    void OnDisable()
    {
        Destroy(gameObject);
    }

    public static bool isAvailable()
    {
        return !FirstPlayPref.isTodayRewarded();
    }

    public static DailyRewardController ShowDailyReward()
    {
        DailyRewardController controller = UniGOFunc.InstantiatePopup<DailyRewardController>("Daily Reward");
        controller.popup.show();
        return controller;
    }
}
