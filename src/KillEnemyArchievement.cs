/*
 * An achievement asset whose description is the localized AchievementKillEnemy text with the
 * inherited maximumValue filled in.
 */
using UnityEngine;

/// <summary>
/// Adds an entry under StickmanArcher in Unity's Create menu so designers can make this asset.
/// </summary>
[CreateAssetMenu(fileName = "KillEnemyArchievement", menuName = "StickmanArcher/Achievement_KillEnemyArchievement", order = 1)]
public class KillEnemyArchievement : ArchievementInterface
{
    /// <summary>
    /// The text's {0} is the target count.
    /// </summary>
    public override string description()
    {
        return string.Format(GameLanguage.getText("AchievementKillEnemy"), maximumValue);
    }

    public override void resetArchievement()
    {
        
    }
}
