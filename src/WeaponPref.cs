/*
 * Holds the fixed table of shop weapons and keeps in PlayerPrefs which weapon is equipped and
 * which are owned. The equipped weapon is one saved index, and ownership is one flag per
 * resourceName; each WeaponProperty reads and writes these keys itself. Index 0 is always owned
 * and, with no saved value, also equipped.
 */
using System.Linq;
using UnityEngine;

public static class WeaponPref
{
    private static string weaponActiveKey = "WP.a";
    private static string weaponTakeOwnKey = "WP.t";
    public static int GetNextUseWeapon()
    {
        // Returns the equipped weapon's position in the table, or -1 when the saved index matches
        // no entry, since the lookup then returns null.
        return weapons.ToList().IndexOf(getCurrentActiveWeapon());
    }

    /// <summary>
    /// Each entry's index must equal its array position, because isActive compares the saved index
    /// and GetNextUseWeapon looks up the position. Names and descriptions are fetched from
    /// GameLanguage once, when the class is first used. The arguments are index, resource name,
    /// display name, coin price, damage bar fill, delay text and power text.
    /// </summary>
    public static WeaponProperty[] weapons = {
        new WeaponProperty(0,"StickmanArcher1", GameLanguage.getText("ShopWeaponArcherName"), 1000, 0.3f, "0.3s", "x2 <color=#73d0de>" + GameLanguage.getText("ShopWeaponPropertyPowerTypeNumber") + "</color>"),
        new WeaponProperty(1,"StickmanAxe", GameLanguage.getText("ShopWeaponAxeName"), 30000, 0.5f, "0.35s", "x2 <color=#73d0de>" + GameLanguage.getText("ShopWeaponPropertyPowerTypeDamage") + "</color>"),
        new WeaponProperty(2,"StickmanKnife", GameLanguage.getText("ShopWeaponKnifeName"), 20000, 0.5f, "0.25s", "x2 <color=#73d0de>" + GameLanguage.getText("ShopWeaponPropertyPowerTypeNumber") + "</color>"),
        new WeaponProperty(3,"StickmanTenis", GameLanguage.getText("ShopWeaponTenisName"), 6000, 0.2f, "0.12s","x2 <color=#73d0de>" + GameLanguage.getText("ShopWeaponPropertyPowerTypeDamage") + "</color>"),
        new WeaponProperty(4,"StickmanSpear", GameLanguage.getText("ShopWeaponSpearName"), 12000, 0.3f, "0.15s", "x2 <color=#73d0de>" + GameLanguage.getText("ShopWeaponPropertyPowerTypeDamage") + "</color>"),
        new WeaponProperty(5,"StickmanGrenade", GameLanguage.getText("ShopWeaponGrenadeName"), 80000, 1f, "0.5s", "x3 <color=#73d0de>" + GameLanguage.getText("ShopWeaponPropertyPowerTypeNumber") + "</color>"),
        new WeaponProperty(6,"StickmanMagicCard", GameLanguage.getText("ShopWeaponMagicCardName"), 25000, 0.4f, "0.25s","x3 <color=#73d0de>" + GameLanguage.getText("ShopWeaponPropertyPowerTypeNumber") + "</color>"),
        new WeaponProperty(7,"StickmanBrick", GameLanguage.getText("ShopWeaponBrickName"), 45000, 0.6f, "0.3s","x2 <color=#73d0de>" + GameLanguage.getText("ShopWeaponPropertyPowerTypeDamage") + "</color>"),
        new WeaponProperty(8,"StickmanBottle", GameLanguage.getText("ShopWeaponBottleName"), 8000, 0.3f, "0.2s","x2 <color=#73d0de>" + GameLanguage.getText("ShopWeaponPropertyPowerTypeDamage") + "</color>"){isVIP=false},
        new WeaponProperty(9,"StickmanShovel", GameLanguage.getText("ShopWeaponShovelName"), 40000, 0.6f, "0.4s","x2 <color=#73d0de>" + GameLanguage.getText("ShopWeaponPropertyPowerTypeDamage") + "</color>"){isVIP=false}
    };

    public class WeaponProperty
    {
        public string resourceName;
        public string name;
        public string delayDescribe;
        public string superDamageDescribe;
        public int index;
        public int price;
        public float damage;
        /// <summary>
        /// No entry in the table sets this to true.
        /// </summary>
        public bool isVIP = false;
        public WeaponProperty(int index, string resourceName, string name, int price, float damage, string delayDescribe, string superDamageDescribe)
        {
            this.index = index;
            this.resourceName = resourceName;
            this.price = price;
            this.name = name;
            this.damage = damage;
            this.delayDescribe = delayDescribe;
            this.superDamageDescribe = superDamageDescribe;
        }

        public bool isActive()
        {
            return PlayerPrefs.GetInt(weaponActiveKey, 0) == index;
        }

        public void setActive()
        {
            PlayerPrefs.SetInt(weaponActiveKey, index);
            PlayerPrefs.Save();
        }

        public bool isTakeOwn()
        {
            if (index == 0)
            {
                return true;
            }
            // The ownership key is WP.t followed by resourceName, for example WP.tStickmanAxe; a
            // VIP weapon also counts as owned while the player is a VIP member.
            return PlayerPrefs.GetInt(weaponTakeOwnKey + resourceName, 0) == 1 || (isVIP&&GamePref.isVipMember.getValue()) ;
        }

        /// <summary>
        /// With free set, the weapon is marked owned at no cost. Otherwise the player needs at
        /// least price in coins; the weapon is then marked owned and the price deducted, so 7000
        /// coins buying the 6000-coin entry leaves 1000. With too few coins it returns false and
        /// changes nothing.
        /// </summary>
        public bool buy(bool free = false)
        {
            if (free)
            {
                PlayerPrefs.SetInt(weaponTakeOwnKey + resourceName, 1);
                PlayerPrefs.Save();
                return true;
            }
            if (GamePref.getCoin() >= price)
            {
                PlayerPrefs.SetInt(weaponTakeOwnKey + resourceName, 1);
                GamePref.addCoin(-price);
                return true;
            }
            return false;
        }
    }

    public static WeaponProperty getCurrentActiveWeapon()
    {
        // Returns the first entry whose index matches the saved equipped index, or null.
        foreach (WeaponProperty item in weapons)
        {
            if (item.isActive())
            {
                return item;
            }
        }
        return null;
    }
}
