/*
 * Handles the in-game item buttons for health, super arrow, shield and freeze. A touch uses one
 * stored item when the player has any. Otherwise it charges the price printed on the button in
 * coins, or shakes the coin displays when coins fall short. The effect goes through the current
 * scene's player, and stock or coins are taken only if that call returns true. Picked-up items are
 * added to the stock and flown to their button, and then the buttons are refreshed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ItemPanelController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Number keys 1 to 4 trigger the same actions as touching health, super arrow, shield and
        // freeze.
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            touchedHealth();
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            touchedSA();
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            touchedShield();
        }
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            touchedFreeze();
        }
    }

    public void UpdateItemNumber()
    {
        // Includes inactive children, so hidden counters are also refreshed with the new stock.
        ItemNumberCountController[] items = GetComponentsInChildren<ItemNumberCountController>(true);
        foreach (ItemNumberCountController item in items)
        {
            item.UpdateNumberCount();
        }
    }

    public void touchedShield()
    {
        // The price is parsed before the stock check, so the button text must hold a plain integer
        // even when a stored item will be used; int.Parse throws otherwise.
        int price = int.Parse(transform.Find("shield").GetComponentInChildren<Text>().text);
        if (ItemPref.getShieldItem() > 0)
        {
            if (getPlayer().addShield())
            {
                ItemPref.addShieldItem(-1);
                // Only items taken from stock count toward the use-item achievement; coin
                // purchases do not.
                ArchievementList.instance.addUseItemArchievement(1);
                UpdateItemNumber();
            }
        }
        else if (GamePref.getCoin() >= price)
        {
            if (getPlayer().addShield())
            {
                GamePref.addCoin(-price);
                updateCoinUI();
            }
        }
        else
        {
            notEnoughCoin();
        }
    }

    public void touchedHealth()
    {
        int price = int.Parse(transform.Find("health").GetComponentInChildren<Text>().text);
        if (ItemPref.getHealthItem() > 0)
        {
            // 110 is the amount passed to the player's addHealth; a false result means nothing was
            // applied, so neither stock nor coins are spent.
            if (getPlayer().addHealth(110))
            {
                ItemPref.addHealthItem(-1);
                ArchievementList.instance.addUseItemArchievement(1);
                UpdateItemNumber();
            }
        }
        else if (GamePref.getCoin() >= price)
        {
            if (getPlayer().addHealth(110))
            {
                GamePref.addCoin(-price);
                updateCoinUI();
            }
        }
        else
        {
            notEnoughCoin();
        }
    }

    public void touchedFreeze()
    {
        int price = int.Parse(transform.Find("freeze").GetComponentInChildren<Text>().text);
        if (ItemPref.getFreezeItem() > 0)
        {
            if (getPlayer().freezeEnemy())
            {
                ItemPref.addFreezeItem(-1);
                ArchievementList.instance.addUseItemArchievement(1);
                UpdateItemNumber();
            }
        }
        else if (GamePref.getCoin() >= price)
        {
            if (getPlayer().freezeEnemy())
            {
                GamePref.addCoin(-price);
                updateCoinUI();
            }
        }
        else
        {
            notEnoughCoin();
        }
    }

    public void touchedSA()
    {
        int price = int.Parse(transform.Find("superarrow").GetComponentInChildren<Text>().text);
        if (ItemPref.getSuperDamageItem() > 0)
        {
            if (getPlayer().superArrow())
            {
                ItemPref.addSuperDamageItem(-1);
                ArchievementList.instance.addUseItemArchievement(1);
                UpdateItemNumber();
            }
        }
        else if (GamePref.getCoin() >= price)
        {
            if (getPlayer().superArrow())
            {
                GamePref.addCoin(-price);
                updateCoinUI();
            }
        }
        else
        {
            notEnoughCoin();
        }
    }

    public void takeHealthItem(Transform item, float duration)
    {
        // The stock rises at once, but the button refresh waits the same duration as the flight,
        // so the new count appears when the item reaches its button.
        ItemPref.addHealthItem(1);
        takeItem(item, transform.Find("health"), duration);
        Invoke("updateUI", duration);
    }

    public void takeShieldItem(Transform item, float duration)
    {
        ItemPref.addShieldItem(1);
        takeItem(item, transform.Find("shield"), duration);
        Invoke("updateUI", duration);
    }

    public void takeFreezeItem(Transform item, float duration)
    {
        ItemPref.addFreezeItem(1);
        takeItem(item, transform.Find("freeze"), duration);
        Invoke("updateUI", duration);
    }

    public void takeSuperArrowItem(Transform item, float duration)
    {
        ItemPref.addSuperDamageItem(1);
        takeItem(item, transform.Find("superarrow"), duration);
        Invoke("updateUI", duration);
    }

    public void takeItem(Transform item, Transform owner, float duration)
    {
        // Removing the Rigidbody2D and BoxCollider2D stops physics and collisions from acting on
        // the item while iTween moves it linearly to the owner; the object is destroyed once the
        // move time has passed.
        Destroy(item.GetComponent<Rigidbody2D>());
        Destroy(item.GetComponent<BoxCollider2D>());
        iTween.MoveTo(item.gameObject, iTween.Hash("position", owner.position, "easeType", "linear", "time", duration));
        Destroy(item.gameObject, duration);
    }

    private void updateCoinUI()
    {
        // Every CoinController found in the loaded scenes redraws after the coin change.
        var coins = FindObjectsOfType<CoinController>();
        foreach (var item in coins)
        {
            item.updateUI();
        }
    }

    private void notEnoughCoin()
    {
        var coins = FindObjectsOfType<CoinController>();
        foreach (var item in coins)
        {
            // Shakes each coin display by up to 8 units on x and y for half a second as the
            // not-enough-coins signal.
            iTween.ShakePosition(item.gameObject, new Vector2(8, 8), 0.5f);
        }
    }

    public void updateUI()
    {
        // Each helper skips its slot when no child of that name exists.
        updateShield();
        updateHealth();
        updateFreeze();
        updateSA();
    }

    private void updateShield()
    {
        Transform shield = transform.Find("shield");
        if (shield == null)
        {
            return;
        }
        int shieldNumber = ItemPref.getShieldItem();
        updateUI(shield, shieldNumber);
    }

    private void updateHealth()
    {
        Transform health = transform.Find("health");
        if (health == null)
        {
            return;
        }
        int healthNumber = ItemPref.getHealthItem();
        updateUI(health, healthNumber);
    }

    private void updateFreeze()
    {
        Transform freeze = transform.Find("freeze");
        if (freeze == null)
        {
            return;
        }
        int freezeNumber = ItemPref.getFreezeItem();
        updateUI(freeze, freezeNumber);
    }

    private void updateSA()
    {
        Transform superarrow = transform.Find("superarrow");
        if (superarrow == null)
        {
            return;
        }
        int saNumber = ItemPref.getSuperDamageItem();
        updateUI(superarrow, saNumber);
    }

    /// <summary>
    /// Expects number/text and icon children and a ButtonLurchController on the slot. With no stock
    /// the icon drops to 30% alpha and the lurch effect is disabled; otherwise the icon is fully
    /// opaque and the effect is enabled.
    /// </summary>
    private void updateUI(Transform item, int value)
    {
        
        Text number = item.Find("number/text").GetComponent<Text>();
        number.text = value + "";
        Image itemIcon = item.Find("icon").GetComponent<Image>();
        Image itemBackground = item.GetComponent<Image>();
        Image numberBackground = item.Find("number").GetComponent<Image>();
        ButtonLurchController buttonLurch = item.GetComponent<ButtonLurchController>();
        if (value <= 0)
        {
            buttonLurch.enabled = false;
            float fadeValue = 0.3f;
            itemIcon.color = changeAlpha(itemIcon.color, fadeValue);
        }
        else
        {
            buttonLurch.enabled = true;
            float fadeValue = 1;
            itemIcon.color = changeAlpha(itemIcon.color, fadeValue);
        }
    }

    Color changeAlpha(Color color, float alpha)
    {
        return new Color(color.r, color.g, color.b, alpha);
    }

    public void showPanel(bool show)
    {
        // Children are switched only while the Animator's show flag is false; once that flag is
        // true, calls here change nothing until it is cleared again.
        if (!GetComponent<Animator>().GetBool("show"))
        {
            foreach (Transform item in transform)
            {
                item.gameObject.SetActive(show);
            }
        }
    }

    /// <summary>
    /// Parameterless wrappers around showPanel, a form that Unity animation events and UI button
    /// events can invoke.
    /// </summary>
    public void _showPanel()
    {
        showPanel(true);
    }

    public void _hidePanel()
    {
        showPanel(false);
    }

    public StickmanArcherCharacter getPlayer()
    {
        // The player comes from the controller singleton that matches the active scene name,
        // checked in this order; any other scene gives null.
        string activeSceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        if (activeSceneName.Contains("PlayingScene"))
        {
            return PlayingSceneController.instance.player;
        }
        else if (activeSceneName.Contains("Countdown"))
        {
            return OnlineCountdownSceneController.instance.player;
        }
        else if (activeSceneName.Contains("Survival"))
        {
            return OnlineSurvivalSceneController.instance.player;
        }
        return null;
    }
}
