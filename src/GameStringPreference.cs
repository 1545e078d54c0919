using UnityEngine;

/// <summary>
/// A string kept in PlayerPrefs under key. A null default reads as "", so getValue never returns
/// null.
/// </summary>
public class GameStringPreference
{
    private string key;
    private string defaultValue;

    public GameStringPreference(string key, string defaultValue)
    {
        this.key = key;
        this.defaultValue = defaultValue ?? string.Empty;
    }

    public string getValue()
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public void setValue(string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }
}
