/*
 * Achievement asset made from the StickmanArcher create menu; its text puts the target count into
 * the localized AchievementUseItem string, and reset changes nothing.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "UseItemArchievement", menuName = "StickmanArcher/Achievement_UseItemArchievement", order = 1)]
public class UseItemArchievement : ArchievementInterface
{
    /// <summary>
    /// The text's {0} is the target count.
    /// </summary>
    public override string description()
    {
        return string.Format(GameLanguage.getText("AchievementUseItem"), maximumValue);
    }

    public override void resetArchievement()
    {
        
    }
}
