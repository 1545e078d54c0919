/*
 * Shows one chest's image, diamond price and rewards, read from the chest list by ChestID on each
 * enable. Buying spends diamonds, adds one chest and opens it at once, and the opening popup then
 * consumes it. Without enough diamonds it signals every diamond view instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopChestItemController : MonoBehaviour
{
    /// <summary>
    /// Index into ShopChestList.chests; it must be in range.
    /// </summary>
    public int ChestID;
    public Image Image;
    public Text Price;
    public Text RewardCoin;
    public Text RewardChampion;

    void Start()
    {
        
    }

    /// <summary>
    /// Reading on each enable picks up price and reward values changed since the last showing.
    /// </summary>
    void OnEnable()
    {
        ShopChestList.Chest chest = ShopChestList.chests[ChestID];
        Image.sprite = chest.getImage();
        Price.text = chest.price.ToString();
        RewardCoin.text = "+" + chest.RewardCoin.ToString() + " " + GameLanguage.getText("ShopCoinItemName");
        RewardChampion.text = "+" + chest.RewardChampion.ToString() + "% " + GameLanguage.getText("ShopChestRandomCharacter");
    }

    public void ButtonClick()
    {
        ShopChestList.Chest chest = ShopChestList.chests[ChestID];
        if( GamePref.getDiamond() >= chest.price)
        {
            GamePref.addDiamond(-chest.price);
            chest.addNumber(1);
            chest.Open();
            DiamondController.UpdateUIAll();
            ShopCoinController.ItemBuySound();
        }
        else
        {
            DiamondController.NotEnoughDiamondAll();
        }
    }
}
