/*
 * Static store for player progress and settings kept in PlayerPrefs: each add method reads the
 * current value, adds the change, clamps the result at zero, writes it and saves at once. Coins
 * and diamonds are stored as strings passed through EncryptString, while score, shield, health,
 * freeze and super-arrow counts are plain ints. VIP status lives in a GameBooleanPreference and
 * raises OnVipMemberStatusChanged when it changes.
 */
using System;
using UnityEngine;

public static class GamePref
{
    public static Action OnVipMemberStatusChanged = () => { };
    public static string scoreKey = "score";
    public static string coinKey = "temphanddata";
    public static string oldCoinKey = "Coin";
    public static string diamondKey = "diamond";
    public static string shieldKey = "shield";
    public static string healthKey = "health";
    public static string freezeKey = "freeze";
    public static string saKey = "superArrow";
    public static string handControlKey = "Hand";
    public static GameBooleanPreference isVipMember = new GameBooleanPreference("VIP", false);

    /// <summary>
    /// Does nothing when the status is unchanged; becoming VIP also calls RemoveAdsPref.OnRemoveAd,
    /// while losing VIP only raises the event.
    /// </summary>
    public static void UpdateVipMemberStatus(bool isVIP)
    {
        bool before = isVipMember.getValue();
        if (before != isVIP)
        {
            isVipMember.setValue(isVIP);
            OnVipMemberStatusChanged?.Invoke();
            if (isVIP)
            {
                RemoveAdsPref.OnRemoveAd();
            }
        }
    }

    public static void updateScore(int score)
    {
        // Keeps only the best score: a score equal to or below the stored one is ignored.
        if (score <= getScore()) return;

        PlayerPrefs.SetInt(scoreKey, score);
        PlayerPrefs.Save();
    }

    public static int getScore()
    {
        return PlayerPrefs.GetInt(scoreKey);
    }

    public static void addCoin(long number)
    {
        // For example, 600 coins plus -1000 is clamped to 0 rather than stored as -400.
        PlayerPrefs.SetString(coinKey,
            EncryptString.SimpleEncrypt(UniversalFunc.Max(0L, getCoin() + number).ToString()));
        PlayerPrefs.Save();
    }

    public static long getCoin()
    {
        // A player with neither the encrypted key nor the legacy key starts with 500 coins.
        if (!PlayerPrefs.HasKey(coinKey) && !PlayerPrefs.HasKey(oldCoinKey))
            return 500;
        string str = PlayerPrefs.GetString(coinKey);
        long number = EncryptString.parseLong(EncryptString.SimpleDecrypt(str));

        // Only a player who has no encrypted balance yet falls back to the legacy plain key.
        if (!PlayerPrefs.HasKey(coinKey))
        {
            number = EncryptString.parseLong(PlayerPrefs.GetString(oldCoinKey));
        }

        return number;
    }

    public static void addDiamond(int number)
    {
        PlayerPrefs.SetString(diamondKey,
            EncryptString.SimpleEncrypt(Mathf.Max(0, getDiamond() + number).ToString()));
        PlayerPrefs.Save();
    }

    public static int getDiamond()
    {
        // With no stored value the diamond count is 0.
        if (!PlayerPrefs.HasKey(diamondKey))
            return 0;
        return EncryptString.parseInteger(EncryptString.SimpleDecrypt(PlayerPrefs.GetString(diamondKey)));
    }

    public static int getShield()
    {
        return PlayerPrefs.GetInt(shieldKey);
    }

    public static void addShield(int number)
    {
        PlayerPrefs.SetInt(shieldKey, Mathf.Max(0, getShield() + number));
        PlayerPrefs.Save();
    }

    public static int getHealth()
    {
        return PlayerPrefs.GetInt(healthKey);
    }

    public static void addHealth(int number)
    {
        PlayerPrefs.SetInt(healthKey, Mathf.Max(0, getHealth() + number));
        PlayerPrefs.Save();
    }

    public static int getFreeze()
    {
        return PlayerPrefs.GetInt(freezeKey);
    }

    public static void addFreeze(int number)
    {
        PlayerPrefs.SetInt(freezeKey, Mathf.Max(0, getFreeze() + number));
        PlayerPrefs.Save();
    }

    public static int getSA()
    {
        return PlayerPrefs.GetInt(saKey);
    }

    public static void addSA(int number)
    {
        PlayerPrefs.SetInt(saKey, Mathf.Max(0, getSA() + number));
        PlayerPrefs.Save();
    }

    public static bool isLeftHand()
    {
        // Stored as 2 for left hand and 1 for right; with no stored value the answer is left hand.
        return PlayerPrefs.GetInt(handControlKey, 2) == 2;
    }

    public static void setLeftHand(bool leftHand)
    {
        PlayerPrefs.SetInt(handControlKey, leftHand ? 2 : 1);
        PlayerPrefs.Save();
    }
}
