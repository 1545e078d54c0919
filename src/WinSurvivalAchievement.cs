/*
 * Achievement asset made from the StickmanArcher create menu whose text fills the target count
 * into the localized AchievementWinSurvival string; reset leaves it unchanged.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "WinSurvivalAchievement", menuName = "StickmanArcher/Achievement_WinSurvivalAchievement", order = 1)]
public class WinSurvivalAchievement : ArchievementInterface
{
    /// <summary>
    /// The text's {0} is the target count.
    /// </summary>
    public override string description()
    {
        return string.Format(GameLanguage.getText("AchievementWinSurvival"), maximumValue);
    }

    public override void resetArchievement()
    {
        
    }
}
