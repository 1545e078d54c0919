/*
 * Shows the key count from PlayLifePref in every attached text and keeps the refill countdown in
 * step. UpdateUI tweens the shown number from the last applied value to the current one. Drops are
 * given a zero duration. UpdateUIAll redraws every instance in the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;

public class PlayLifeViewController : MonoBehaviour
{
    public PlayLifeViewCountdownController countdown;
    public Text[] Texts;

    /// <summary>
    /// The value last written to the texts, used as the start of the next tween.
    /// </summary>
    private int LastValue = 0;

    private TweenAction action;

    void Awake()
    {
        applyView(PlayLifePref.GetFullKey());
        countdown.UpdateTime();
    }

    void OnEnable()
    {
        // Stops an unfinished tween so it cannot overwrite the value applied next.
        if (action != null)
        {
            Destroy(action);
        }
        applyView(PlayLifePref.GetFullKey());
        countdown.UpdateTime();
    }

    public void UpdateUI(float delay = 0.0f, float duration = 0.6f)
    {
        if (action != null)
        {
            Destroy(action);
        }

        Regex format = new Regex("[^a-zA-Z0-9 -]");
        int old = LastValue;
        int new_ = PlayLifePref.GetFullKey();
        // The tween value is rounded to whole keys. Example: going from 2 to 5 passes through 3
        // and 4 over 0.6 s, while going from 5 to 2 is given duration 0.
        action = TweenAction.addTweenAction(gameObject, (value) =>
        {
            applyView(Mathf.RoundToInt(value));
        }, new Vector2(old, new_), old >= new_ ? 0.0f : duration, null);

        action.onFinish += () =>
        {
        };

        countdown.UpdateTime();
    }

    string keyToString(int key)
    {
        // At 5 or more, the whole "n/5" is colored; below 5, only the count is colored.
        if (key >= 5) return "<color=\"#FDDF00\">" + key + "/5</color>";
        else return "<color=\"#FDDF00\">" + (key >= 10000 ? string.Format("{0:N0}", key) : key.ToString()) + "</color>/5";
    }

    void applyView(int key)
    {
        LastValue = key;
        foreach (Text text in Texts)
        {
            text.text = keyToString(key);
        }
    }

    public void ButtonClicked()
    {
        if (PlayLifePref.GetFullKey() == 0)
        {
            NotEnoughKeyPopupController.ShowPopup();
        }
    }

    public static void UpdateUIAll(float delay = 0.0f, float duration = 0.6f)
    {
        foreach (PlayLifeViewController view in FindObjectsOfType<PlayLifeViewController>())
        {
            view.UpdateUI();
        }
    }
}
