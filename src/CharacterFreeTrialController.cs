using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offers one free trial round with a character the player does not own; each character gets one
/// free trial, counted in its trial times.
/// </summary>
public class CharacterFreeTrialController : MonoBehaviour
{
    public Popup popup;
    public Text title;
    public Image image;

    [NonSerialized]
    public int armorID;

    void Start()
    {
        ShopArmorList.Armor armor = ShopArmorList.armors[armorID];
        title.text = armor.name;
        image.sprite = armor.getImage();
    }

    /// <summary>
    /// Counts the trial before loading the trial scene with the default weapon.
    /// </summary>
    public void TryButton()
    {
        ShopArmorList.Armor armor = ShopArmorList.armors[armorID];
        armor.pref.setTrialTimes(armor.pref.getTrialTimes() + 1);
        SceneManager.trialScene(0, armorID);
    }

    public void CloseButton()
    {
        popup.hide();
    }

    void OnDisable()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Characters not owned, not the free default at index 0, and not tried for free yet.
    /// </summary>
    private static int[] getTrialArmors()
    {
        return Enumerable.Range(0, ShopArmorList.armors.Length).Where(id => id != 0 && !ShopArmorList.armors[id].isHasBought() && ShopArmorList.armors[id].pref.getTrialTimes() == 0).ToArray();
    }

    public static int getNotificationCount()
    {
        return getTrialArmors().Length;
    }

    /// <summary>
    /// Shows a random character still having its free trial.
    /// </summary>
    public static CharacterFreeTrialController ShowNotification()
    {
        int[] armorIDs = getTrialArmors();
        if (armorIDs.Length == 0)
        {
            return null;
        }
        CharacterFreeTrialController controller = UniGOFunc.InstantiatePopupAdsSize<CharacterFreeTrialController>("Character Free Trial");
        controller.armorID = armorIDs[UnityEngine.Random.Range(0, armorIDs.Length)];
        return controller;
    }
}
