/*
 * Shows the vibration setting by activating either the child "ON" or the child "OFF", changes the
 * setting through VibratePref, and vibrates the device only when the setting is on.
 */
using System;
using UnityEngine;

public class VibrateButtonController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    private void OnEnable()
    {
        UpdateUI();
    }

    public void SetVibrate(bool Vibrate)
    {
        VibratePref.SetVibrate(Vibrate);
        UpdateUI();
    }

    public void UpdateUI()
    {
        // Both children must exist with these names, or SetActive is called on null and throws.
        Transform ON = transform.Find("ON");
        Transform OFF = transform.Find("OFF");
        if (VibratePref.IsVibrate())
        {
            ON.gameObject.SetActive(true);
            OFF.gameObject.SetActive(false);
        }
        else
        {
            ON.gameObject.SetActive(false);
            OFF.gameObject.SetActive(true);
        }
    }

    public static void Vibrate()
    {
        if (VibratePref.IsVibrate())
        {
            Handheld.Vibrate();
        }
    }
}


public static class VibratePref
{
    private static String VibrateKey = "Vibrate";

    public static bool IsVibrate()
    {
        // With no stored value, vibration counts as on.
        return PlayerPrefs.GetInt(VibrateKey,1) == 1;
    }

    public static void SetVibrate(bool Vibrate)
    {
        PlayerPrefs.SetInt(VibrateKey, Vibrate?1:0);
    }
}
