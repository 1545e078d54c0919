/*
 * Keeps today's claimed-gift count in PlayerPrefs and measures online time in memory. The count
 * resets to zero whenever the saved local date string differs from today's, so every read or
 * increment first rolls the day over.
 */
using UnityEngine;

public static class OnlineGiftPref
{
    static string todayKey = "online gift day";
    static string onlineGiftKey = "online gift";
    /// <summary>
    /// Unscaled time of the last claim. It is static and never saved, so it is 0 at each launch and
    /// the online timer restarts with the app.
    /// </summary>
    static float rootTimePoint = 0.0f;

    public static int getGiftID()
    {
        string todayString = System.DateTime.Now.ToString("dd/MM/yyyy");
        if (!PlayerPrefs.GetString(todayKey, string.Empty).Equals(todayString))
        {
            PlayerPrefs.SetString(todayKey, todayString);
            PlayerPrefs.SetInt(onlineGiftKey, 0);
            PlayerPrefs.Save();
        }
        return PlayerPrefs.GetInt(onlineGiftKey, 0);
    }

    public static void addGiftID()
    {
        // getGiftID runs first, so an increment on a new day starts from 0 and stores 1.
        PlayerPrefs.SetInt(onlineGiftKey, getGiftID() + 1);
        PlayerPrefs.Save();
    }

    public static float getOnlineGiftTime()
    {
        return Time.unscaledTime - rootTimePoint;
    }

    public static void resetOnlineGiftTime()
    {
        rootTimePoint = Time.unscaledTime;
    }
}
