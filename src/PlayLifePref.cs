/*
 * Tracks play keys in PlayerPrefs as a stored whole-key count plus a timestamp. Keys regenerate
 * from the timestamp, one every lifeFillTime seconds (300), up to maximumLife (5). GetFullKey adds
 * the whole keys regenerated since the timestamp to the stored count; on reaching the maximum it
 * saves the maximum and resets the timestamp to now. AddFullKey changes the count, and setLife
 * moves the timestamp back so that partial progress is kept.
 */
using System;
using UnityEngine;

public static class PlayLifePref
{
    private static string playLifeKey = "Life";
    private static string playKeyKey = "zo";

    public static int maximumLife = 5;
    public static float lifeFillTime = 300f;

    public static int GetFullKey()
    {
        // With no saved value a player starts full at maximumLife.
        int keys = PlayerPrefs.GetInt(playKeyKey, maximumLife);

        //If Full return
        if (keys >= maximumLife)
        {
            return keys;
        }

        double life = getLifeDouble();
        // Example: stored 2 with 700 s elapsed gives life 2.33, truncated to 2, so 4 keys. Below
        // the maximum this sum is not saved; it is recomputed from the timestamp on each call.
        keys = keys + (int)life;

        if (keys >= maximumLife)
        {
            setLife(0);
            PlayerPrefs.SetInt(playKeyKey, maximumLife);
            PlayerPrefs.Save();
            return maximumLife;
        }

        return keys;
    }

    public static void AddFullKey(int add)
    {
        int curKeys = GetFullKey();
        int newKeys = curKeys + add;

        if (newKeys < 0)
        {
            //Keys is negative just set to zero
            SetSingleKey(0);
            setLife(0);
        }
        else if (UniversalFunc.isBetween(maximumLife, curKeys, newKeys))
        {
            //From not Full to Full
            SetSingleKey(newKeys);
            setLife(0);
        }
        else
        {
            //From Full to not Full
            SetSingleKey(newKeys);
            // Keeps only the fractional progress toward the next key. For example, life 2.4
            // becomes 0.4, so the timestamp is moved to 120 s before now.
            setLife(getLifeDouble() % 1);
        }
    }

    public static void SetSingleKey(int key)
    {
        PlayerPrefs.SetInt(playKeyKey, key);
        PlayerPrefs.Save();
    }

    public static double getLifeDouble()
    {
        // DateTime ticks are 100 ns, so dividing by 10,000,000 gives seconds.
        double currentTime = System.DateTime.Now.Ticks / 10000000.0;
        double lastTime = getLastTime();
        double time = currentTime - lastTime;

        // Elapsed seconds divided by 300: for example, 450 s gives 1.5. A negative result, meaning
        // the clock went backwards, returns 0, and the result is capped at maximumLife.
        double timeElapse = time / lifeFillTime;
        if (timeElapse < 0)
        {
            return 0;
        }
        else if (timeElapse > maximumLife)
        {
            return maximumLife;
        }

        return timeElapse;
    }

    public static void setLife(double numberOfLife)
    {
        double currentTime = System.DateTime.Now.Ticks / 10000000.0;
        // The timestamp is moved back by numberOfLife × 300 s, so setLife(0) marks now and
        // setLife(1.5) marks 450 s ago.
        double lastTime = currentTime - numberOfLife * lifeFillTime;

        setLastTime(lastTime);
    }

    private static double getLastTime()
    {
        string timeText = PlayerPrefs.GetString(playLifeKey, string.Empty);
        double time = 0;
        // A missing or unparsable value leaves time at 0. The elapsed time is then huge, so
        // getLifeDouble returns maximumLife.
        System.Double.TryParse(timeText, out time);
        return time;
    }

    private static void setLastTime(double time)
    {
        PlayerPrefs.SetString(playLifeKey, time.ToString());
        PlayerPrefs.Save();
    }

    public class PlayLifeInfo
    {
        public int numberOfLife;
        public float leftTime;
    }
}
