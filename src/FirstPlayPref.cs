/*
 * Records whether today's first-play reward was claimed. It saves the local date as a "dd/MM/yyyy"
 * string under one PlayerPrefs key and compares that against the current date.
 */
using UnityEngine;

public static class FirstPlayPref {

    private static string FirstPlayKey = "Firstplay";

    public static bool isTodayRewarded()
    {
        System.DateTime today = System.DateTime.Now;
        string todayString = today.ToString("dd/MM/yyyy");

        // The empty default never equals a formatted date, so a fresh install reports not
        // rewarded.
        string lastReward = PlayerPrefs.GetString(FirstPlayPref.FirstPlayKey, string.Empty);

        if (!todayString.Equals(lastReward))
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public static void setTodayRewarded()
    {
        System.DateTime today = System.DateTime.Now;
        string todayString = today.ToString("dd/MM/yyyy");

        PlayerPrefs.SetString(FirstPlayKey, todayString);
        // Writes the preferences to disk immediately rather than waiting for a later save.
        PlayerPrefs.Save();
    }

}
