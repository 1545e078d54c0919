/*
 * Achievement asset for buying coins; its text comes from the language table, and its daily reset
 * clears no extra state.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BuyCoinsAchievement", menuName = "StickmanArcher/Achievement_BuyCoinsAchievement", order = 1)]
public class BuyCoinsArchievement : ArchievementInterface
{
    public override string description()
    {
        return GameLanguage.getText("AchievementBuyCoins");
    }

    public override void resetArchievement()
    {
        
    }
}
