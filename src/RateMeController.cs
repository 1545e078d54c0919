/*
 * Prompts for a store rating on a repeating count of calls to showRateMe, until the player rates
 * or picks never. Rating opens the store, adds coins and redraws coin views; later only hides the
 * popup. The rated flag and the call counter are both kept in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateMeController : MonoBehaviour
{
    /// <summary>
    /// Not serialized; Awake takes it from the same GameObject.
    /// </summary>
    [System.NonSerialized]
    public Popup popup;
    private static string rateMeKey = "rate me";
    private static string rateMeCountKey = "rate me count";
    private static int coinForRate = 500;
    private static int rateMeClamp = 4;
    public Text Description;

    void Awake()
    {
        popup = GetComponent<Popup>();
    }

    private void Start()
    {
        Description.text = string.Format(GameLanguage.getText("RateMeDescription"), coinForRate);
    }

    public void rate()
    {
        GlobalFunction.rateButton();
        setRated();
        popup.hide();
        GamePref.addCoin(coinForRate);
        foreach (CoinController Coin in FindObjectsOfType<CoinController>())
        {
            Coin.updateUI();
        }
    }

    public void later()
    {
        popup.hide();
    }

    public void never()
    {
        setRated();
        popup.hide();
    }

    public static bool showRateMe()
    {
        if (isRated()) return false;
        // Example: counts 0 to 3 are bumped by one. At 4 the count returns to 0 and the popup
        // appears, so it shows on the fifth, tenth and later calls.
        if (getRateMeCount() >= rateMeClamp)
        {
            addRateMeCount(-getRateMeCount());
            RateMeController rater = Instantiate(Resources.Load<RateMeController>("Rate Me"), UniGOFunc.upperCanvas().transform, false);
            return true;
        }
        else
        {
            addRateMeCount(1);
            return false;
        }
    }

    public static bool isRated()
    {
        // Only whether the key exists matters, not its text.
        return PlayerPrefs.HasKey(rateMeKey);
    }

    public static void setRated()
    {
        PlayerPrefs.SetString(rateMeKey, "rated");
        PlayerPrefs.Save();
    }

    public static int getRateMeCount()
    {
        return PlayerPrefs.GetInt(rateMeCountKey, 0);
    }

    public static void addRateMeCount(int add)
    {
        PlayerPrefs.SetInt(rateMeCountKey, getRateMeCount() + add);
        PlayerPrefs.Save();
    }
}
