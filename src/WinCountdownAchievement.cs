/*
 * Achievement asset made from the StickmanArcher create menu whose description inserts
 * maximumValue into the localized AchievementWinCountdown text; its reset does nothing.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "WinCountdownAchievement", menuName = "StickmanArcher/Achievement_WinCountdownAchievement", order = 1)]
public class WinCountdownAchievement : ArchievementInterface
{
    /// <summary>
    /// The text's {0} is the target count.
    /// </summary>
    public override string description()
    {
        return string.Format(GameLanguage.getText("AchievementWinCountdown"), maximumValue);
    }

    public override void resetArchievement()
    {
        
    }
}
