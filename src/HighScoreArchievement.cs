/*
 * An achievement asset whose description is the localized AchievementHighScore text with the
 * inherited maximumValue filled in.
 */
using UnityEngine;

/// <summary>
/// Adds an entry under StickmanArcher in Unity's Create menu so designers can make this asset.
/// </summary>
[CreateAssetMenu(fileName = "HighScoreArchievement", menuName = "StickmanArcher/Achievement_HighScoreArchievement", order = 1)]
public class HighScoreArchievement : ArchievementInterface
{
    /// <summary>
    /// The text's {0} is the target count.
    /// </summary>
    public override string description()
    {
        return string.Format(GameLanguage.getText("AchievementHighScore"), maximumValue);
    }

    public override void resetArchievement()
    {
        
    }
}
