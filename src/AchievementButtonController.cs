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

    public static void UpdateButton()
    {
        foreach (AchievementButtonController button in FindObjectsOfType<AchievementButtonController>())
        {
            button.UpdateUI();
        }
    }
}
