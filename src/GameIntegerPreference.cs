/*
 * Wraps one PlayerPrefs int: getValue gives defaultValue, which is public and can change after
 * construction, while the key is unset; setValue writes and saves immediately.
 */
using UnityEngine;

/// <summary>
/// An int kept in PlayerPrefs under key.
/// </summary>
public class GameIntegerPreference
{
    private string key;
    public int defaultValue;

    public GameIntegerPreference(string key, int defaultValue)
    {
        this.key = key;
        this.defaultValue = defaultValue;
    }

    public int getValue()
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public void setValue(int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }
}
