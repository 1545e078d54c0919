/*
 * Drives a radial or bar fill from empty to full with a tween that ignores time scale, restarting
 * from zero on each ResetCount.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingController : MonoBehaviour
{
    public Image Image;
    TweenAction tweenAction;

    // Use this for initialization
    void Start()
    {
        ResetCount();
    }

    public void ResetCount()
    {
        // The old tween is destroyed first so only one tween writes to the fill at a time.
        if (tweenAction != null)
        {
            Destroy(tweenAction);
        }
        tweenAction = TweenAction.addTweenAction(gameObject, (value) =>
        {
            SetValue(value);
        }, new Vector2(0.0f, 1), 30).ignoreTimeScale(true);
        tweenAction.onFinish += () =>
        {
        };
    }

    void SetValue(float normalizedTime)
    {
        Image.fillAmount = normalizedTime;
    }
}
