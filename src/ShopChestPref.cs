/*
 * Keeps a saved count per chest ID under "chest" plus the ID, never lets an addition push it below
 * zero, and saves at once.
 */
using UnityEngine;

public static class ShopChestPref {
    private static string chestKey = "chest";
    public static int getChest(int ID) {
        return PlayerPrefs.GetInt(chestKey + ID, 0);
    }

    public static void addChest(int ID, int add) {
        PlayerPrefs.SetInt(chestKey + ID, Mathf.Max(getChest(ID) + add, 0));
        PlayerPrefs.Save();
    }
}
