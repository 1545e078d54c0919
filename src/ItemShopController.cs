/*
 * Sells four consumable items for coins at 50 each. When the balance is enough, one item is added
 * through ItemPref, the cost is deducted, and every item panel and coin display in the scene
 * refreshes. Otherwise every coin display shakes. The four buy methods differ only in their cost
 * field and the ItemPref call they make.
 */
using UnityEngine;

public class ItemShopController : MonoBehaviour {

    private int shieldCost = 50;
    private int healthCost = 50;
    private int freezeCost = 50;
    private int superArrowCost = 50;

    // Use this for initialization
    void Start () {
		
	}

    public void buyShield() {
        // The check uses >=, so an exact balance can still buy: 50 coins buys one item and leaves
        // 0.
        if (GamePref.getCoin() >= shieldCost) {
            ItemPref.addShieldItem(1);
            // The cost is deducted by adding its negative.
            GamePref.addCoin(-shieldCost);
            updateCoinUI();
        } else {
            notEnoughCoin();
        }
    }

    public void buyHealth() {
        if (GamePref.getCoin() >= healthCost) {
            ItemPref.addHealthItem(1);
            GamePref.addCoin(-healthCost);
            updateCoinUI();
        } else {
            notEnoughCoin();
        }
    }

    public void buyFreeze() {
        if (GamePref.getCoin() >= freezeCost) {
            ItemPref.addFreezeItem(1);
            GamePref.addCoin(-freezeCost);
            updateCoinUI();
        } else {
            notEnoughCoin();
        }
    }

    public void buySA() {
        if (GamePref.getCoin() >= superArrowCost) {
            ItemPref.addSuperDamageItem(1);
            GamePref.addCoin(-superArrowCost);
            updateCoinUI();
        } else {
            notEnoughCoin();
        }
    }

    private void notEnoughCoin () {
        // Finds every active coin display and shakes each one 8 units on both axes for 0.5
        // seconds.
        CoinController[] coinControllers = Object.FindObjectsOfType<CoinController>();

        foreach (CoinController coinController in coinControllers) {
            iTween.ShakePosition(coinController.gameObject, new Vector2(8f, 8f), 0.5f);
        }
    }

    private void updateCoinUI() {
        // Panels are looked up on every call, so displays that appear later are still refreshed,
        // and they show the new item counts.
        ItemPanelController[] itemPanelControllers = Object.FindObjectsOfType<ItemPanelController>();

        foreach (ItemPanelController itemPanelController in itemPanelControllers) {
            itemPanelController.updateUI();
        }
        CoinController[] coinControllers = Object.FindObjectsOfType<CoinController>();
        foreach (CoinController coinController in coinControllers) {
            coinController.updateUI(0f, 0.6f);
        }
    }
}
