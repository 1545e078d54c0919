/*
 * Shows the shop details for one armor from ShopArmorList. Awake instantiates one animation image
 * per armor, and SetView shows only the image for the chosen index. UpdateUI fills in the title,
 * coin and diamond prices, the real-money price, ad progress, skill and health. It also picks
 * which buy, VIP, trial or play buttons appear. An owned armor is equipped at once, into the
 * single-player slot or the left or right two-player slot, depending on
 * SelectCharacterController's static state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;
public class CharacterViewController : MonoBehaviour {

    public Text title;
    
    public RectTransform AnimationImage;

    public Text price;
    public Text DiamondPrice;
    public Text OldPricePurchase;
    public Text PricePurchase;
    public Text Skill;
    public Text healthPercentage;
    public Transform infoGroup;
    public Text videoAdsCount;
    public RectTransform buyButton;
    public RectTransform buyPurchaseButton;
    public RectTransform buyAdsButton;
    public RectTransform buyDiamondButton;
    public RectTransform VIPButton;
    public Transform playButton;
    public Transform trialButton;

    /// <summary>
    /// Indexed like ShopArmorList.armors, so an armor ID is also an index into this array.
    /// </summary>
    private ShopCharacterAnimationImageController[] CharactersImage;

    private ShopCharacterAnimationImageController AnimationImageController;

    /// <summary>
    /// Starts at -1 so the first SetView call always refreshes.
    /// </summary>
    private int LastArmorID = -1;

    void Awake() {
        CharactersImage = new ShopCharacterAnimationImageController[ShopArmorList.armors.Length];
        for (int i = 0; i < CharactersImage.Length; i++) {
            var prefab = ShopArmorList.armors[i].getAnimationImage();
            CharactersImage[i] = Instantiate(prefab, AnimationImage.transform, false);
            // Each image is centred inside the AnimationImage container.
            CharactersImage[i].GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);
        }
    }

    // Use this for initialization
    void Start () {
		
	}

    public void SetView(int ArmorID) {
        // Repeated calls with the same ID do nothing, so refreshing after the armor's state
        // changes needs a direct UpdateUI call.
        if (LastArmorID != ArmorID) {
            LastArmorID = ArmorID;

            for (int i = 0; i < CharactersImage.Length; i++) {
                CharactersImage[i].gameObject.SetActive(i == ArmorID);

                UpdateUI(ArmorID);
            }
        }
    }

    public void UpdateUI(int ArmorID) {
        ShopArmorList.Armor armor = ShopArmorList.armors[ArmorID];
        title.text = armor.name.ToUpper();
        price.text = armor.price.ToString();
        DiamondPrice.text = armor.DiamondPrice.ToString();
        // A sale value of 0 or 100 shows only the plain price. Otherwise the old price is also
        // shown, but only if the looked-up sale percentage is also neither 0 nor 100.
        if (armor.IAPSale != 0 && armor.IAPSale != 100)
        {
            var IAPSaleInfo = armor.getIAPInfo();
            if (IAPSaleInfo.SalePercentage != 0 && IAPSaleInfo.SalePercentage != 100)
            {
                OldPricePurchase.text = armor.IAP;
                PricePurchase.text = IAPSaleInfo.SalePrice;

                OldPricePurchase.gameObject.SetActive(true);

                // Moves the sale price down 21 units, leaving room for the old price to show as
                // well.
                PricePurchase.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -21, 0);
            }
            else
            {
                OldPricePurchase.gameObject.SetActive(false);
                PricePurchase.text = armor.IAP;
                PricePurchase.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);
            }
        }
        else
        {
            OldPricePurchase.gameObject.SetActive(false);
            PricePurchase.text = armor.IAP;
            PricePurchase.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);
        }
        // Renders as "(watched/required)" with the watched count coloured, e.g. "(2/5)".
        videoAdsCount.text = "(<color=#FFDD18>" + armor.pref.getAds() + "</color>/" + armor.video + ")";
        Skill.text = armor.SkillDescription;
        // boostHealth is added to a base of 100 and rounded, e.g. 25.4 shows "125".
        healthPercentage.text = Mathf.RoundToInt(100 + armor.boostHealth).ToString();
        // Ownership is checked before VIP, so a bought VIP armor shows the play button rather than
        // the VIP button.
        if (armor.isHasBought())
        {
            buyButton.gameObject.SetActive(false);
            buyDiamondButton.gameObject.SetActive(false);
            buyPurchaseButton.gameObject.SetActive(false);
            buyAdsButton.gameObject.SetActive(false);
            trialButton.gameObject.SetActive(false);
            equip(ArmorID);
            playButton.gameObject.SetActive(true);
            VIPButton.gameObject.SetActive(false);
        }
        else if (armor.isVIP)
        {
            buyButton.gameObject.SetActive(false);
            buyDiamondButton.gameObject.SetActive(false);
            buyPurchaseButton.gameObject.SetActive(false);
            buyAdsButton.gameObject.SetActive(false);
            VIPButton.gameObject.SetActive(true);
            trialButton.gameObject.SetActive(false);
            playButton.gameObject.SetActive(false);
        }
        else
        {
            // The coin button shows when the price is positive; otherwise the diamond button takes
            // its place.
            buyButton.gameObject.SetActive(armor.price > 0);
            buyDiamondButton.gameObject.SetActive(armor.price <= 0);
            buyPurchaseButton.gameObject.SetActive(true);
            buyAdsButton.gameObject.SetActive(true);

            // Armors unlockable by ads put the ads button on the left and the coin and diamond
            // buttons on the right, and hide the real-money button. Positions are mirrored from
            // buyButton's x, e.g. x = -120 gives ads at -120 and buy at 120.
            if (armor.video > 0)
            {
                buyAdsButton.anchoredPosition = new Vector2(-Mathf.Abs(buyButton.anchoredPosition.x), buyButton.anchoredPosition.y);
                buyButton.anchoredPosition = new Vector2(Mathf.Abs(buyButton.anchoredPosition.x), buyButton.anchoredPosition.y);
                buyDiamondButton.anchoredPosition = new Vector2(Mathf.Abs(buyButton.anchoredPosition.x), buyButton.anchoredPosition.y);
                buyPurchaseButton.gameObject.SetActive(false);
            }
            else
            {
                // Keeps only letters and digits of the store price text and parses them, e.g.
                // "$0.99" becomes "099", i.e. 99.
                var iapCost = int.Parse(Regex.Replace(armor.IAP, "[^a-zA-Z0-9]", string.Empty));

                // The armor has a real-money price: that button goes left, coin and diamond go
                // right, and ads stay hidden.
                if (iapCost != 0) {
                    buyButton.anchoredPosition = new Vector2(Mathf.Abs(buyButton.anchoredPosition.x), buyButton.anchoredPosition.y);
                    buyDiamondButton.anchoredPosition = new Vector2(Mathf.Abs(buyButton.anchoredPosition.x), buyButton.anchoredPosition.y);
                    buyPurchaseButton.anchoredPosition = new Vector2(-Mathf.Abs(buyButton.anchoredPosition.x), buyButton.anchoredPosition.y);
                    buyAdsButton.gameObject.SetActive(false);
                }
                else
                {
                    // No real-money cost: ads go left, the purchase button goes right, and the
                    // coin and diamond buttons are hidden.
                    buyAdsButton.anchoredPosition = new Vector2(-Mathf.Abs(buyButton.anchoredPosition.x), buyButton.anchoredPosition.y);
                    buyPurchaseButton.anchoredPosition = new Vector2(Mathf.Abs(buyButton.anchoredPosition.x), buyButton.anchoredPosition.y);
                    buyButton.gameObject.SetActive(false);
                    buyDiamondButton.gameObject.SetActive(false);
                }
            }

            // The trial button is offered only in single-player selection.
            trialButton.gameObject.SetActive(SelectCharacterController.SinglePlayer);
            playButton.gameObject.SetActive(false);
            VIPButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Stores the chosen armor index in one of three places. TwoPlayerSelectState 0 means the left
    /// player is choosing; any other value means the right player.
    /// </summary>
    public void equip (int Index) {
        if (SelectCharacterController.SinglePlayer)
        {
            ShopArmorList.setCurrentArmor(Index);
        }
        else
        {
            if (SelectCharacterController.TwoPlayerSelectState == 0)
            {
                ShopArmorList.TwoPlayerArmorLeft.setValue(Index);
            }
            else
            {
                ShopArmorList.TwoPlayerArmorRight.setValue(Index);
            }
        }
    }
}
