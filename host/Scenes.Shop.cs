// Scene table: the shop ("ShopCoins") and the popups of shop, ads and purchases.
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.StandIn.Engine;

public static partial class SceneTable
{
    /// <summary>
    /// Registers each shop, ads and purchase popup prefab by name; each builder gets the fresh root
    /// object and adds the controller, its Popup and the extra children the controller's fields
    /// point to.
    /// </summary>
    static partial void ShopPrefabs()
    {
        RegisterPrefab("ShopCoins", ShopCoins);
        // The VIP controller's Popup is a component on the same root. The field name is "popup"
        // here but "Popup" for the Remove Ads controller, so each string must match its own
        // controller's field.
        RegisterPrefab("VIP Member Popup", root => Set(root.AddComponent<VIPMemberPopupController>(), "popup", root.AddComponent<Popup>()));
        RegisterPrefab("Remove Ads Popup", root => Set(root.AddComponent<RemoveAdsPopupController>(), "Popup", root.AddComponent<Popup>()));
        RegisterPrefab("Gift Code", root =>
        {
            var giftCode = root.AddComponent<GiftCodePopupController>();
            Set(giftCode, "popup", root.AddComponent<Popup>());
            // The gift code text field is made at its own path, "GiftCodeInput", rather than under
            // the root, and handed to the controller under "Text".
            Set(giftCode, "Text", Make("GiftCodeInput", typeof(InputField)).GetComponent<InputField>());
        });
        RegisterPrefab("Free Video Benefit", root =>
        {
            var benefit = root.AddComponent<FreeVideoBenefitController>();
            Set(benefit, "Popup", root.AddComponent<Popup>());
            // SetCount gives each of the three reward text fields a count of 1.
            SetCount(benefit, "Coin1Text", 1);
            SetCount(benefit, "Diamond2Text", 1);
            SetCount(benefit, "Coin3Text", 1);
        });
        RegisterPrefab("Open Chest Popup", root =>
        {
            var popup = root.AddComponent<OpenChestPopupController>();
            Set(popup, "popup", root.AddComponent<Popup>());
            // The Animator goes on the root but is not handed to the controller.
            root.AddComponent<Animator>();
            var audio = Make("AudioSource", typeof(AudioSource)).GetComponent<AudioSource>();
            // The clip is loaded from Resources by the name "chest reward"; if no such clip
            // exists, Resources.Load returns null and the AudioSource has no clip.
            Set(audio, "clip", Resources.Load<AudioClip>("chest reward"));
            Set(popup, "AudioSource", audio);
            // Two reward slots and two coin texts are paired by index, with a single warrior
            // image.
            SetCount(popup, "rewardedTransforms", 2);
            SetCount(popup, "rewardedCoinTexts", 2);
            SetCount(popup, "rewardWarriorImages", 1);
        });
        RegisterPrefab("VideoReward", root =>
        {
            root.AddComponent<Popup>();
            // The four items are listed in this order, so a controller that picks by index sees
            // health at 0 and freeze at 3.
            Set(root.AddComponent<VideoRewardController>(), "itemsInfo", new[]
            {
                new VideoRewardController.ItemInfo { name = "health" },
                new VideoRewardController.ItemInfo { name = "super damage" },
                new VideoRewardController.ItemInfo { name = "shield" },
                new VideoRewardController.ItemInfo { name = "freeze" },
            });
        });
    }

    /// <summary>
    /// Builds the five-tab shop under the given root, then fills each panel with its cards.
    /// </summary>
    static void ShopCoins(GameObject root)
    {
        var shop = root.AddComponent<ShopCoinController>();
        root.AddComponent<ShopCoinFirstBuyController>();
        // The same names are used for the panel and for its tab, so Panels[i] and Tabs[i] always
        // belong together.
        string[] panels = { "WeaponPanel", "ShopCoinPanel", "ItemPanel", "ArmorPanel", "DiamondPanel" };
        var panelTransforms = new Transform[panels.Length];
        var tabs = new Button[panels.Length];
        for (int i = 0; i < panels.Length; i++)
        {
            panelTransforms[i] = Make("Panels/" + panels[i]).transform;
            tabs[i] = Make("Tabs/" + panels[i], typeof(Button)).GetComponent<Button>();
        }
        Set(shop, "Panels", panelTransforms);
        Set(shop, "Tabs", tabs);

        // Coin packs: the sibling index is the pack's index in ShopCoinPref.
        var priceUpdate = Make("Panels/ShopCoinPanel", typeof(ShopCoinPriceUpdate)).GetComponent<ShopCoinPriceUpdate>();
        // The price updater is given the Content transform; its children are the coin packs made
        // below.
        Set(priceUpdate, "items", Make("Panels/ShopCoinPanel/ScrollPanel/Content").transform);
        Set(shop, "priceUpdate", priceUpdate);
        // Packs are made as Pack0 to Pack4 in order, so each one's sibling index is i.
        for (int i = 0; i < 5; i++)
        {
            string pack = "Panels/ShopCoinPanel/ScrollPanel/Content/Pack" + i + "/Preview/";
            Make(pack + "Buyfirsttime");
            Make(pack + "NumberOfCoin", typeof(Text));
            Make(pack + "Bonus Coin", typeof(Text));
            Make(pack + "Buy/Text", typeof(Text));
            // Both badges start hidden.
            Make(pack + "Best Price").SetActive(false);
            Make(pack + "Most Popular").SetActive(false);
        }
        Make("Panels/ShopCoinPanel/Remove Ads", typeof(RemoveAdsButtonController));
        Make("Panels/ShopCoinPanel/Restore Purchase", typeof(RestorePurchaseButtonController));
        Make("Panels/ShopCoinPanel/Gift Code", typeof(GiftCodeButtonController));

        Set(Make("Panels/WeaponPanel/ScrollPanel", typeof(ScrollRect)).GetComponent<ScrollRect>(), "content", Make("Panels/WeaponPanel/ScrollPanel/Content").transform);
        // One card per entry of WeaponPref.weapons, with WeaponID set to the card's index.
        for (int i = 0; i < WeaponPref.weapons.Length; i++)
        {
            string card = "Panels/WeaponPanel/ScrollPanel/Content/Weapon" + i;
            Set(Make(card, typeof(WeaponItemController)).GetComponent<WeaponItemController>(), "WeaponID", i);
            Make(card + "/Name", typeof(Text));
            Make(card + "/Locked/Buy/Cost", typeof(Text));
            Make(card + "/Enabled/ActiveMark");
            Make(card + "/Enabled/ActiveButton");
            Make(card + "/Enabled/Using Button");
            Make(card + "/Info/Damage/Value/Image", typeof(Image));
            Make(card + "/Info/Delay/Value", typeof(Text));
            Make(card + "/Info/Power/Value", typeof(Text));
        }

        // Armor cards: the sibling index is the armor's index in ShopArmorList.
        Set(Make("Panels/ArmorPanel/ScrollPanel", typeof(ScrollRect)).GetComponent<ScrollRect>(), "content", Make("Panels/ArmorPanel/ScrollPanel/Content").transform);
        // Eleven armor cards, Armor0 to Armor10; the character select scene also builds eleven
        // items.
        for (int i = 0; i < 11; i++)
        {
            Make("Panels/ArmorPanel/ScrollPanel/Content/Armor" + i, typeof(ShopArmorItemController));
        }

        // Five diamond items, with ItemID set to each one's index (0 to 4).
        for (int i = 0; i < 5; i++)
        {
            Set(Make("Panels/DiamondPanel/Diamond" + i, typeof(ShopDiamondItemController)).GetComponent<ShopDiamondItemController>(), "ItemID", i);
        }

        Make("Panels/ItemPanel", typeof(ItemShopController));
        Make("Panels/ItemPanel/Today Sale", typeof(TodaySaleButtonController));
        // One package per entry of ShopItemPackagesPref.packages, with packageID set to the index.
        for (int i = 0; i < ShopItemPackagesPref.packages.Length; i++)
        {
            string package = "Panels/ItemPanel/Packages/Package" + i;
            Set(Make(package, typeof(ShopItemPackageController)).GetComponent<ShopItemPackageController>(), "packageID", i);
            Make(package + "/Title", typeof(Text));
            Make(package + "/Content/Image", typeof(Image));
            Make(package + "/Content/Sale", typeof(Text));
            Make(package + "/Buy", typeof(Text));
            Make(package + "/Buy/Button", typeof(ButtonLurchController));
        }
        // Three chests, ChestID 0 to 2.
        for (int i = 0; i < 3; i++)
        {
            Set(Make("Panels/ItemPanel/Chests/Chest" + i, typeof(ShopChestItemController)).GetComponent<ShopChestItemController>(), "ChestID", i);
        }
    }
}
