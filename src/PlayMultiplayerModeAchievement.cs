/*
 * An achievement asset whose description is the localized AchievementPlayMultiplayerMode text with
 * the inherited maximumValue filled in.
 */
using UnityEngine;

/// <summary>
/// Adds an entry under StickmanArcher in Unity's Create menu so designers can make this asset of
/// its own.
/// </summary>
[CreateAssetMenu(fileName = "PlayMultiplayerModeAchievement", menuName = "StickmanArcher/Achievement_PlayMultiplayerModeAchievement", order = 1)]
public class PlayMultiplayerModeAchievement : ArchievementInterface
{
    /// <summary>
    /// The text's {0} is the target count.
    /// </summary>
    public override string description()
    {
        return string.Format(GameLanguage.getText("AchievementPlayMultiplayerMode"), maximumValue);
    }

    public override void resetArchievement()
    {
        
    }
}
