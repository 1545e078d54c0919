/*
 * An achievement asset whose description is the localized AchievementHeadshot text with the
 * inherited maximumValue filled in.
 */
using UnityEngine;

/// <summary>
/// Adds an entry under StickmanArcher in Unity's Create menu so designers can make this asset.
/// </summary>
[CreateAssetMenu(fileName = "HeadshotArchievement", menuName = "StickmanArcher/Achievement_HeadshotArchievement", order = 1)]
public class HeadshotArchievement : ArchievementInterface
{
    /// <summary>
    /// The text's {0} is the target count.
    /// </summary>
    public override string description()
    {
        return string.Format(GameLanguage.getText("AchievementHeadshot"), maximumValue);
    }

    public override void resetArchievement()
    {
        
    }
}
