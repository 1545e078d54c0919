/*
 * Achievement asset made from the StickmanArcher create menu; its description fills maximumValue
 * into the localized AchievementWinMultiplayerMode text.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "WinMultiplayerModeAchievement", menuName = "StickmanArcher/Achievement_WinMultiplayerModeAchievement", order = 1)]
public class WinMultiplayerModeAchievement : ArchievementInterface
{
    /// <summary>
    /// The text's {0} is the target count.
    /// </summary>
    public override string description()
    {
        return string.Format(GameLanguage.getText("AchievementWinMultiplayerMode"), maximumValue);
    }

    /// <summary>
    /// Unlike the weapon-kill achievement, which picks a new weapon, nothing here is chosen again
    /// on reset.
    /// </summary>
    public override void resetArchievement()
    {
        
    }
}
