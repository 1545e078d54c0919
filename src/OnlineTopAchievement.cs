using UnityEngine;

[CreateAssetMenu(fileName = "OnlineTopAchievement", menuName = "StickmanArcher/Achievement_OnlineTopAchievement", order = 1)]
public class OnlineTopAchievement : ArchievementInterface
{
    /// <summary>
    /// The ranking place this achievement rewards, 1 for the top player.
    /// </summary>
    public int rank;

    /// <summary>
    /// The text's {0} is the rank.
    /// </summary>
    public override string description()
    {
        return string.Format(GameLanguage.getText("AchievementOnlineTop"), rank);
    }

    /// <summary>
    /// Nothing extra to reset. The daily reset in the base class already restores progress to
    /// defaultValue.
    /// </summary>
    public override void resetArchievement()
    {
        
    }
}
