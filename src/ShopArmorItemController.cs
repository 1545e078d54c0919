/*
 * Drives one armor card in a horizontally scrolling shop list, where the card's sibling index is
 * also its index into ShopArmorList.armors. UpdateUI fills the texts from that armor and chooses
 * which buy, trial, equip and in-use buttons appear and where they sit. Every purchase handler
 * changes saved state and then ends in BuyWeapon, which calls UpdateUIAll so every card is
 * redrawn, since buying or equipping one armor changes another card's equip or in-use button. When
 * the card of the worn armor is enabled, it also scrolls the list so that card is centered.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class ShopArmorItemController : MonoBehaviour {
    // Components
    public Text title;
    public Image image;

    public RectTransform AnimationImage;

    public Text price;
    public Text DiamondPrice;

    public Text OldPricePurchase;
    public Text PricePurchase;

    public Text Skill;
    public Text expiryTime;
    public Text healthPercentage;
    public Transform infoGroup;
    public CountdownController countdownPrefab;
    public Text videoAdsCount;

    public RectTransform buyButton;
    public RectTransform buyPurchaseButton;
    public RectTransform buyAdsButton;
    public RectTransform buyDiamondButton;
    public Transform trialButton;
    public Transform equipButton;
    public Transform usingButton;

    private RectTransform _rectTransform;
    private CountdownController countdown;
    private ShopCharacterAnimationImageController AnimationImageController;
    /// <summary>
    /// Caches the RectTransform on first access so repeated layout reads skip GetComponent.
    /// </summary>
    public RectTransform rectTransform {
        get {
            if (_rectTransform == null) {
                _rectTransform = GetComponent<RectTransform>();
            }
            return _rectTransform;
        }
    }

    private void Awake() {
        // The prefab is a template kept hidden on the card.
        countdownPrefab.gameObject.SetActive(false);
    }

    private void Start() {}

    private void OnEnable() {
        // Compares the worn armor's position in the list with this card's position, so only the
        // worn armor's card scrolls itself into view.
        if (ShopArmorList.armors.ToList().IndexOf(ShopArmorList.getCurrentArmor()) == transform.GetSiblingIndex()) {
            StartCoroutine(setAtView());
        }
        UpdateUI();
    }

    private IEnumerator setAtView() {
        // Waits one frame so positions are read on the next frame instead of inside OnEnable.
        yield return null;
        var scrollRect = GetComponentInParent<ScrollRect>();
        var scrollRectTransform = scrollRect.GetComponent<RectTransform>();
        var itemMidPosition = (Vector2) transform.TransformPoint(rectTransform.rect.center);
        var ScrollRectMidPosition = (Vector2) scrollRect.transform.TransformPoint(scrollRectTransform.rect.center);
        var ScrollRectMin = (Vector2) scrollRect.transform.TransformPoint(scrollRectTransform.rect.min);
        var ScrollRectMax = (Vector2) scrollRect.transform.TransformPoint(scrollRectTransform.rect.max);
        var rectContent = scrollRect.content.GetComponent<RectTransform>();
        var RectContentMin = (Vector2) rectContent.transform.TransformPoint(rectContent.rect.min);
        var RectContentMax = (Vector2) rectContent.transform.TransformPoint(rectContent.rect.max);

        // World-space shift that would bring the item's center to the viewport's center; only x is
        // applied below.
        var moveDistance = ScrollRectMidPosition - itemMidPosition;
        // Clamped so the content never slides past its own edge: a move right is capped by the gap
        // between the viewport's left edge and the content's left edge, and a move left by the gap
        // on the right. Example: the item needs +300 but the content's left edge is only 200
        // beyond the viewport's, so it moves 200.
        if (moveDistance.x >= 0) {
            moveDistance.x = Mathf.Min(moveDistance.x, ScrollRectMin.x - RectContentMin.x);
        }
        else {
            moveDistance.x = -Mathf.Min(Mathf.Abs(moveDistance.x), RectContentMax.x - ScrollRectMax.x);
        }

        scrollRect.content.position = new Vector3(scrollRect.content.position.x + moveDistance.x, scrollRect.content.position.y, scrollRect.content.position.z);
    }
    public void UpdateUI() {
        if (countdown != null) {
            Destroy(countdown.gameObject);
        }
        var siblingIndex = transform.GetSiblingIndex();
        var armorInfo = ShopArmorList.armors[siblingIndex];

        // The animated preview is instantiated once per card, and later UpdateUI calls reuse it.
        if (AnimationImage != null && AnimationImageController == null) {
            ShopCharacterAnimationImageController AnimationImagePrefab = armorInfo.getAnimationImage();
            AnimationImageController = Instantiate(AnimationImagePrefab, AnimationImage, false);
            AnimationImageController.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);
        }

        title.text = armorInfo.name;
        price.text = armorInfo.price.ToString();
        DiamondPrice.text = armorInfo.DiamondPrice.ToString();

        // The old price appears beside the sale price only when both the armor's IAPSale and the
        // looked-up SalePercentage are neither 0 nor 100; otherwise the regular IAP price is shown
        // alone and recentered.
        if (armorInfo.IAPSale != 0 && armorInfo.IAPSale != 100) {
            ShopArmorList.IAPSaleInfo saleIAPInfo = armorInfo.getIAPInfo();
            if (saleIAPInfo.SalePercentage != 0 && saleIAPInfo.SalePercentage != 100) {
                OldPricePurchase.text = armorInfo.IAP;
                PricePurchase.text = saleIAPInfo.SalePrice;
                OldPricePurchase.gameObject.SetActive(true);
            }
            else {
                OldPricePurchase.gameObject.SetActive(false);
                PricePurchase.text = armorInfo.IAP;
                PricePurchase.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);
            }
        }
        else {
            OldPricePurchase.gameObject.SetActive(false);
            PricePurchase.text = armorInfo.IAP;
            PricePurchase.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);
        }
        // Shows ads watched over ads required, for example "(2/5)" with the watched count colored.
        videoAdsCount.text = "(<color=#FFDD18>" + armorInfo.pref.getAds() + "</color>/" + armorInfo.video + ")";
        Skill.text = armorInfo.SkillDescription;
        
        infoGroup.gameObject.SetActive(true);
        // Health shown relative to a base of 100: a boostHealth of 25.4 gives 125.
        healthPercentage.text = Mathf.RoundToInt(100 + armorInfo.boostHealth).ToString();

        // Owned armor hides every buy and trial button and shows in-use when it is the worn armor,
        // or equip otherwise.
        if (armorInfo.isHasBought()) {
            buyButton.gameObject.SetActive(false);
            buyDiamondButton.gameObject.SetActive(false);
            buyPurchaseButton.gameObject.SetActive(false);
            buyAdsButton.gameObject.SetActive(false);
            trialButton.gameObject.SetActive(false);

            if (ShopArmorList.armors.ToList().IndexOf(ShopArmorList.getCurrentArmor()) == siblingIndex) {
                equipButton.gameObject.SetActive(false);
                usingButton.gameObject.SetActive(true);
            }
            else {
                equipButton.gameObject.SetActive(true);
                usingButton.gameObject.SetActive(false);
            }
        }
        else {
            // Coin and diamond buttons share one slot: coins when the price is above 0, diamonds
            // otherwise.
            buyButton.gameObject.SetActive(armorInfo.price > 0);
            buyDiamondButton.gameObject.SetActive(armorInfo.price <= 0);

            buyPurchaseButton.gameObject.SetActive(true);
            buyAdsButton.gameObject.SetActive(true);

            // Three layouts, each mirroring a pair around the card center by buyButton's x
            // distance. With a video requirement, ads go left and the coin/diamond slot right,
            // with no IAP button. Otherwise, if the IAP string has non-zero digits, IAP goes left
            // and coin/diamond right, with no ads button. Failing both, ads go left and IAP right.
            if (armorInfo.video > 0) {
                buyAdsButton.anchoredPosition = new Vector2(-Mathf.Abs(buyButton.anchoredPosition.x), buyButton.anchoredPosition.y);
                buyButton.anchoredPosition = new Vector2(Mathf.Abs(buyButton.anchoredPosition.x), buyButton.anchoredPosition.y);
                buyDiamondButton.anchoredPosition = new Vector2(Mathf.Abs(buyButton.anchoredPosition.x), buyButton.anchoredPosition.y);
                buyPurchaseButton.gameObject.SetActive(false);
            }
            else if (int.Parse(Regex.Replace(armorInfo.IAP, "[^a-zA-Z0-9]", String.Empty)) != 0) {
                buyButton.anchoredPosition = new Vector2(Mathf.Abs(buyButton.anchoredPosition.x), buyButton.anchoredPosition.y);
                buyDiamondButton.anchoredPosition = new Vector2(Mathf.Abs(buyButton.anchoredPosition.x), buyButton.anchoredPosition.y);
                buyPurchaseButton.anchoredPosition = new Vector2(-Mathf.Abs(buyButton.anchoredPosition.x), buyButton.anchoredPosition.y);
                buyAdsButton.gameObject.SetActive(false);
            }
            else {
                buyAdsButton.anchoredPosition = new Vector2(-Mathf.Abs(buyButton.anchoredPosition.x), buyButton.anchoredPosition.y);
                buyPurchaseButton.anchoredPosition = new Vector2(Mathf.Abs(buyButton.anchoredPosition.x), buyButton.anchoredPosition.y);
                buyButton.gameObject.SetActive(false);
                buyDiamondButton.gameObject.SetActive(false);
            }
            trialButton.gameObject.SetActive(true);
            equipButton.gameObject.SetActive(false);
            usingButton.gameObject.SetActive(false);
        }

    }
    public void buy() {
        var armorInfo = ShopArmorList.armors[transform.GetSiblingIndex()];
        // A shortage only triggers the shared not-enough-coins feedback, and nothing is spent.
        if (GamePref.getCoin() < armorInfo.price) {
            CoinController.NotEnoughCoinAll();
        }
        else {
            GamePref.addCoin(-armorInfo.price);
            BuyWeapon(armorInfo);
            CoinController.UpdateUIAll();
        }
    }
    public void BuyPurchase() {
        var armorInfo = ShopArmorList.armors[transform.GetSiblingIndex()];
        // The armor is granted only when the purchase callback reports success; a failure leaves
        // the card unchanged.
        GlobalFunction.purchaseCharacter(armorInfo, (success) => {
            if (success) {
                BuyWeapon(armorInfo);
            }
        });
    }

    public void BuyVideoAds() {

        GlobalFunction.itemVideoRewardAds(() => {
            //Code before show ad
        }, (success) => {
            if (success) {
                // Each successful ad adds one to the saved count, and the armor is granted once
                // the count reaches armorInfo.video. For example, with video 3 the third ad buys
                // it, while the first two only redraw this card.
                var armorInfo = ShopArmorList.armors[transform.GetSiblingIndex()];
                armorInfo.pref.addAds(1);
                if (armorInfo.pref.getAds() >= armorInfo.video) {
                    BuyWeapon(armorInfo);
                }
                else {
                    UpdateUI();
                }
            }
        });

    }

    public void BuyDiamond() {
        var armorInfo = ShopArmorList.armors[transform.GetSiblingIndex()];
        if (GamePref.getDiamond() < armorInfo.DiamondPrice) {
            DiamondController.NotEnoughDiamondAll();
        }
        else {
            GamePref.addDiamond(-armorInfo.DiamondPrice);
            BuyWeapon(armorInfo);
            DiamondController.UpdateUIAll();
        }
    }

    /// <summary>
    /// Marks the armor owned, makes it the worn one, redraws every card, flags the parent
    /// ShopCoinController that the weapon changed, and plays the purchase sound.
    /// </summary>
    private void BuyWeapon(ShopArmorList.Armor armorInfo) {

        armorInfo.pref.buy();
        ShopArmorList.setCurrentArmor(ShopArmorList.armors.ToList().IndexOf(armorInfo));
        UpdateUIAll();
        GetComponentInParent<ShopCoinController>().changedWeapon = true;
        ShopCoinController.ItemBuySound();

    }
    public void equip() {
        var armorInfo = ShopArmorList.armors[transform.GetSiblingIndex()];
        // Reached from the equip button, which UpdateUI shows only for owned armor, so nothing is
        // marked bought here.
        ShopArmorList.setCurrentArmor(ShopArmorList.armors.ToList().IndexOf(armorInfo));
        UpdateUIAll();
        GetComponentInParent<ShopCoinController>().changedWeapon = true;
    }

    private IEnumerator destroyiTween(GameObject gameObject, float time) {
        // Waits in real time, unaffected by Time.timeScale, then removes every iTween component on
        // the given object.
        yield return new WaitForSecondsRealtime(time);
        foreach (var iTw in gameObject.GetComponents<iTween>()) {
            Destroy(iTw);
        }
    }

    public void trailButtonClicked() {
        // The index is captured before the ad starts, and the trial scene is opened only if the ad
        // succeeds.
        var armorID = transform.GetSiblingIndex();

        GlobalFunction.itemVideoRewardAds(() => {
            //Code before show ad
        }, (success) => {
            if (success) {
                SceneManager.trialScene(0, armorID);
            }
        });
    }

    public static void UpdateUIAll() {
        // FindObjectsOfType returns only active cards; hidden ones refresh through OnEnable when
        // they are shown again.
        var items = FindObjectsOfType<ShopArmorItemController>();
        foreach (var i in items) {
            i.UpdateUI();
        }
    }
}
