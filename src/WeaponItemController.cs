/*
 * Drives one weapon entry in the shop list, with WeaponID as an index into WeaponPref.weapons.
 * Awake fills the fixed labels and the damage bar, and updateUI shows either the locked view or
 * the owned view with its equip controls. Buying or equipping writes PlayerPrefs through
 * WeaponPref and then refreshes every entry. When the equipped entry is enabled, it scrolls itself
 * toward the middle of its ScrollRect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;

public class WeaponItemController : MonoBehaviour
{
    public int WeaponID;

    private GameObject coinShaking = null;
    public RectTransform rectTransform { get { if (_rectTransform == null) { _rectTransform = GetComponent<RectTransform>(); } return _rectTransform; } }
    private RectTransform _rectTransform = null;
    WeaponPref.WeaponProperty property;

    Transform lockedView;
    Transform enabledView;

    void Awake()
    {
        // WeaponID must be set before Awake and lie within the table, 0 to 9.
        property = WeaponPref.weapons[WeaponID];
        Transform attributes = transform.Find("Name");
        attributes.GetComponentInChildren<Text>().text = property.name;

        lockedView = transform.Find("Locked");
        enabledView = transform.Find("Enabled");
        lockedView.Find("Buy/Cost").GetComponentInChildren<Text>(true).text = property.price + "";

        Transform infos = transform.Find("Info");
        // The weapon's damage value serves as a 0 to 1 fill amount for the bar.
        infos.Find("Damage/Value/Image").GetComponent<Image>().fillAmount = property.damage;
        infos.Find("Delay/Value").GetComponentInChildren<Text>().text = property.delayDescribe;
        infos.Find("Power/Value").GetComponentInChildren<Text>().text = property.superDamageDescribe;
    }

    void Start()
    {
        updateUI();
    }

    private void OnEnable()
    {
        // Only the equipped weapon scrolls into view, and it does so each time this entry is
        // enabled.
        if (property.isActive())
        {
            StartCoroutine(setAtView());
        }
        updateUI();
    }

    IEnumerator setAtView()
    {
        yield return null;
        ScrollRect scrollRect = GetComponentInParent<ScrollRect>();
        RectTransform scrollRectTransform = scrollRect.GetComponent<RectTransform>();
        Vector2 itemMidPosition = transform.TransformPoint(rectTransform.rect.center);
        Vector2 ScrollRectMidPosition = scrollRect.transform.TransformPoint(scrollRectTransform.rect.center);
        Vector2 ScrollRectMin = scrollRect.transform.TransformPoint(scrollRectTransform.rect.min);
        Vector2 ScrollRectMax = scrollRect.transform.TransformPoint(scrollRectTransform.rect.max);
        RectTransform rectContent = scrollRect.content.GetComponent<RectTransform>();
        Vector2 RectContentMin = rectContent.TransformPoint(rectContent.rect.min);
        Vector2 RectContentMax = rectContent.TransformPoint(rectContent.rect.max);
        // Moves the content on x only, by the gap between the viewport and item centres, limited
        // so the content edge never passes the viewport edge. For example, an item 300 units right
        // of centre, with content reaching 200 beyond the viewport's right edge, moves the content
        // 200 left.
        Vector2 moveDistance = (ScrollRectMidPosition - itemMidPosition);
        if (moveDistance.x >= 0)
        {
            moveDistance.x = Mathf.Min(moveDistance.x, ScrollRectMin.x - RectContentMin.x);
        }
        else
        {
            moveDistance.x = -Mathf.Min(Mathf.Abs(moveDistance.x), RectContentMax.x - ScrollRectMax.x);
        }

        scrollRect.content.position = new Vector3(scrollRect.content.position.x + moveDistance.x, 
            scrollRect.content.position.y, scrollRect.content.position.z);
        
    }

    void updateUI()
    {
        if (property.isTakeOwn())
        {
            lockedView.gameObject.SetActive(false);
            enabledView.gameObject.SetActive(true);
            Transform activeMark = enabledView.Find("ActiveMark");
            Transform activeButton = enabledView.Find("ActiveButton");
            Transform usingButton = enabledView.Find("Using Button");
            // ActiveMark and Using Button show for the equipped weapon; ActiveButton shows for
            // owned weapons that are not equipped.
            activeMark.gameObject.SetActive(property.isActive());
            activeButton.gameObject.SetActive(!property.isActive());
            usingButton.gameObject.SetActive(property.isActive());
        }
        else
        {
            lockedView.gameObject.SetActive(true);
            enabledView.gameObject.SetActive(false);
        }
    }

    public void buyButtonClicked()
    {
        // buy(false) charges the price and marks the weapon owned only when coins suffice; the
        // weapon is then equipped right away, and ShopCoinController is flagged that the weapon
        // changed.
        if (property.buy(false))
        {
            property.setActive();
            CoinController.UpdateUIAll();
            ShopCoinController shopController = GetComponentInParent<ShopCoinController>();
            shopController.changedWeapon = true;
            updateUIAll();
            ShopCoinController.ItemBuySound();
        }
        else
        {
            CoinController.NotEnoughCoinAll();
        }
    }

    /// <summary>
    /// Removes every iTween component from the given object after a real-time wait.
    /// </summary>
    IEnumerator destroyiTween(GameObject gameObject, float time)
    {
        yield return new WaitForSecondsRealtime(time);
        foreach (iTween tween in gameObject.GetComponents<iTween>())
        {
            Destroy(tween);
        }
    }

    /// <summary>
    /// Stops any iTween left on coinShaking when this entry is disabled.
    /// </summary>
    private void OnDisable()
    {
        if (coinShaking != null)
        {
            foreach (iTween tween in coinShaking.GetComponents<iTween>())
            {
                Destroy(tween);
            }
        }
    }

    public void activeButtonClicked()
    {
        property.setActive();
        updateUIAll();
        GetComponentInParent<ShopCoinController>().changedWeapon = true;
    }

    public void trialButtonClicked()
    {
        // The trial scene loads only when the rewarded video reports success, with this weapon and
        // the current armor's index; the first callback does nothing.
        GlobalFunction.itemVideoRewardAds(()=> 
        {

        }, (success) => 
        {
            if (success)
            {
                SceneManager.trialScene(WeaponID, ShopArmorList.getCurrentArmor().index);
            }
        });
    }

    void updateUIAll()
    {
        // Every entry in the scene is refreshed, since equipping one weapon changes the marks
        // shown on the others.
        var items = FindObjectsOfType<WeaponItemController>();
        foreach (var item in items)
        {
            item.updateUI();
        }
    }
}
