/*
 * Stores the player's stock of the four consumable items in PlayerPrefs under one integer key
 * each. A key that has never been written reads as 1, so each item starts with one unit.
 */
using UnityEngine;

public static class ItemPref
{
    public static string healthKey = "healthItem";
    public static string superdamageKey = "superdamageItem";
    public static string shieldKey = "shieldItem";
    public static string freezeKey = "freezeItem";

    public static int getHealthItem()
    {
        return PlayerPrefs.GetInt(healthKey, 1);
    }

    public static void addHealthItem(int add)
    {
        // add may be negative, as the panel passes -1 on use, and the result is saved at once; for
        // example, a stock of 1 plus -1 stores 0.
        PlayerPrefs.SetInt(healthKey, Mathf.Max(getHealthItem() + add));
        PlayerPrefs.Save();
    }


    public static int getSuperDamageItem()
    {
        return PlayerPrefs.GetInt(superdamageKey, 1);
    }

    public static void addSuperDamageItem(int add)
    {
        PlayerPrefs.SetInt(superdamageKey, Mathf.Max(getSuperDamageItem() + add));
        PlayerPrefs.Save();
    }


    public static int getShieldItem()
    {
        return PlayerPrefs.GetInt(shieldKey, 1);
    }

    public static void addShieldItem(int add)
    {
        PlayerPrefs.SetInt(shieldKey, Mathf.Max(getShieldItem() + add));
        PlayerPrefs.Save();
    }


    public static int getFreezeItem()
    {
        return PlayerPrefs.GetInt(freezeKey, 1);
    }

    public static void addFreezeItem(int add)
    {
        PlayerPrefs.SetInt(freezeKey, Mathf.Max(getFreezeItem() + add));
        PlayerPrefs.Save();
    }
}
