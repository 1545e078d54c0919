/*
 * An achievement asset whose description is the localized AchievementPlayTwoPlayerMode text with
 * the inherited maximumValue filled in.
 */
using UnityEngine;

/// <summary>
/// Adds an entry under StickmanArcher in Unity's Create menu so designers can make this asset of
/// its own.
/// </summary>
[CreateAssetMenu(fileName = "PlayTwoPlayerModeArchievement", menuName = "StickmanArcher/Achievement_PlayTwoPlayerModeArchievement", order = 1)]
public class PlayTwoPlayerModeArchievement : ArchievementInterface
{
    /// <summary>
    /// The text's {0} is the target count.
    /// </summary>
    public override string description()
    {
        return string.Format(GameLanguage.getText("AchievementPlayTwoPlayerMode"), maximumValue);
    }

    public override void resetArchievement()
    {
        
    }
}
