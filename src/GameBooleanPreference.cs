using UnityEngine;

/// <summary>
/// A bool kept in PlayerPrefs under key, stored as an int (1 true, 0 false).
/// </summary>
public class GameBooleanPreference
{
    private string key;
    private bool defaultValue;

    public GameBooleanPreference(string key, bool defaultValue)
    {
        this.key = key;
        this.defaultValue = defaultValue;
    }

    public bool getValue()
    {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    public void setValue(bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
        PlayerPrefs.Save();
    }
}
