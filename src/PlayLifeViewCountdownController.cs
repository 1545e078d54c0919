/*
 * Counts down to the next key refill while keys are below the maximum, and fires show and hide
 * events so the scene can toggle the timer. Each finished countdown restarts itself and redraws
 * every key view, so the loop continues until keys are full.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public class PlayLifeViewCountdownController : MonoBehaviour
{
    public Text timeCount;
    public PlayLifeViewController Controller;
    public UnityEvent TimeCountShow = new UnityEvent();
    public UnityEvent TimeCountHide = new UnityEvent();

    private TweenAction countdownAction;

    void Start()
    {

    }

    public void UpdateTime()
    {
        if (countdownAction != null)
        {
            Destroy(countdownAction);
        }
        int current = PlayLifePref.GetFullKey();
        if (current >= PlayLifePref.maximumLife)
        {
            TimeCountHide.Invoke();
        }
        else
        {
            TimeCountShow.Invoke();
            double life = PlayLifePref.getLifeDouble();
            // The fractional part of life is progress toward the next key. Example: life 2.25 with
            // a fill time of 100 s leaves 0.75 × 100 = 75 s.
            float unitTime = 1.0f - (float)(life % 1.0f);
            float time = unitTime * PlayLifePref.lifeFillTime;

            // Tweens from the remaining seconds down to 0 over that many seconds, ignoring time
            // scale. The text is written only when the shown string changes.
            countdownAction = TweenAction.addTweenAction(gameObject, (value) =>
            {
                string timestring = secondsToString(value);
                if (!timeCount.text.Equals(timestring))
                {
                    timeCount.text = timestring;
                }
            }, new Vector2(time, 0.0f), time, null).ignoreTimeScale(true);
            countdownAction.onFinish = () =>
            {
                UpdateTime();
                PlayLifeViewController.UpdateUIAll(0.0f, 0.6f);
            };
        }
    }

    /// <summary>
    /// Hours are dropped, so 3725 s shows as 02:05.
    /// </summary>
    public static string secondsToString(float time)
    {
        TimeSpan t = TimeSpan.FromSeconds(time);
        return string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
    }
}
