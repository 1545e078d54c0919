/*
 * An achievement asset whose description is the localized AchievementOnlinePlayAllin text with the
 * inherited maximumValue filled in.
 */
using UnityEngine;

/// <summary>
/// Adds an entry under StickmanArcher in Unity's Create menu so designers can make this asset of
/// its own.
/// </summary>
[CreateAssetMenu(fileName = "OnlinePlayAllinAchievement", menuName = "StickmanArcher/Achievement_OnlinePlayAllinAchievement", order = 1)]
public class OnlinePlayAllinAchievement : ArchievementInterface
{
    /// <summary>
    /// The text's {0} is the target count.
    /// </summary>
    public override string description()
    {
        return string.Format(GameLanguage.getText("AchievementOnlinePlayAllin"), maximumValue);
    }

    public override void resetArchievement()
    {
        
    }
}
