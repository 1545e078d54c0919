using UnityEngine;

/// <summary>
/// Achievement button whose badge shows while an achievement waits to be claimed.
/// </summary>
public class AchievementButtonController : MonoBehaviour
{
    public Transform badge;

    private void OnEnable()
    {
        UpdateUI();
    }

    public void UpdateUI()
    {
        badge.gameObject.SetActive(ArchievementList.instance.hasUnClaimedAchievement());
    }

    /// <summary>
    /// Bound to the button: claims every achievement that has reached its maximum and is not yet
    /// claimed, as hasUnClaimedAchievement counts them.
    /// </summary>
    public void ButtonClicked()
    {
        foreach (ArchievementList.ArchievementInfo achievement in ArchievementList.instance.archievements)
        {
            ArchievementInterface script = achievement.script;
            if ((!script.rewardOnceADay || !script.isPickedRewardToday()) && script.pref.getValue() >= script.maximumValue)
            {
                script.setPicked();
            }
        }
        UpdateUI();
    }

    public static void UpdateButton()
    {
        foreach (AchievementButtonController button in FindObjectsOfType<AchievementButtonController>())
        {
            button.UpdateUI();
        }
    }
}
