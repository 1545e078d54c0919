/*
 * Counts a UI Text number toward a target over a duration, using unscaled time so the count keeps
 * running while the game is paused. newValueTo waits out the delay in real time and then restarts
 * from the value shown in the Text, which must parse as a long.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TextValueCountTo : MonoBehaviour
{
    private Text text;
    private float countDeltaTime = 0.025f;
    private float currentCountTime;

    void Start()
    {
        text = GetComponent<Text>();
    }

    double currentValue;
    float duration;
    long valueTo;
    float time;
    void Update()
    {
        if (time < duration)
        {
            time += Time.unscaledDeltaTime;
            if (time >= duration)
            {
                currentValue = valueTo;
                text.text = valueTo + "";
            }
            else
            {
                double totalDistance = valueTo - currentValue;
                float restTime = duration - time;
                // Each frame covers the remaining distance times the frame's share of the time
                // left. For example, with 50 still to go, 0.4 s left after this frame and a 0.1 s
                // frame, the value rises by 12.5.
                currentValue = currentValue + totalDistance * (Time.unscaledDeltaTime / restTime);
                currentCountTime += Time.unscaledDeltaTime;
                // The text is rewritten at most once per 0.025 s, and the final frame sets it
                // exactly to the target.
                if (currentCountTime > countDeltaTime)
                {
                    currentCountTime -= countDeltaTime;
                    text.text = (long)currentValue + "";
                }
            }
        }
    }

    public void newValueTo(long valueTo, float duration = 0.65f, float delay = 0)
    {
        StartCoroutine(_newValueTo(valueTo, duration, delay));
    }

    public IEnumerator _newValueTo(long valueTo, float duration = 0.65f, float delay = 0)
    {
        yield return new WaitForSecondsRealtime(delay);
        this.duration = duration;
        this.time = 0;
        this.valueTo = valueTo;
        this.currentCountTime = 0;
        currentValue = long.Parse(text.text);
    }
}
