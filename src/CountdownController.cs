using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Counts duration seconds down from when it starts (or from resetTime), writes the time left into
/// the Text on its object as mm:ss, and fires onCountFinish once at zero. stop pauses the count.
/// </summary>
public class CountdownController : MonoBehaviour
{
    public float duration;
    public bool useTimeScale = true;
    public bool stop = false;
    public UnityEvent onCountFinish = new UnityEvent();

    private float passedTime = 0;
    private bool finished = false;
    private Text text;

    void Awake()
    {
        text = GetComponent<Text>();
    }

    /// <summary>
    /// Restarts the count as if passedTime seconds had already gone by.
    /// </summary>
    public void resetTime(float passedTime)
    {
        this.passedTime = passedTime;
        finished = false;
    }

    void Update()
    {
        if (stop || finished)
        {
            return;
        }
        passedTime += useTimeScale ? Time.deltaTime : Time.unscaledDeltaTime;
        float timeLeft = Mathf.Max(duration - passedTime, 0);
        if (text != null)
        {
            text.text = secondsToString(timeLeft);
        }
        if (timeLeft <= 0)
        {
            finished = true;
            onCountFinish.Invoke();
        }
    }

    /// <summary>
    /// Whole minutes and seconds, e.g. 125.7 gives "02:05".
    /// </summary>
    public static string secondsToString(float seconds)
    {
        int time = (int)seconds;
        return string.Format("{0:D2}:{1:D2}", time / 60, time % 60);
    }
}
