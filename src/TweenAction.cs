using System;
using UnityEngine;

/// <summary>
/// A value tween living on a GameObject: each frame it passes onValue a value going from fromTo.x
/// to fromTo.y over duration seconds, shaped by curve when one is given. At the end it calls
/// onFinish and removes itself; onDestroy runs whenever it is removed, at the end or earlier.
/// </summary>
public class TweenAction : MonoBehaviour
{
    public Action onFinish;
    public Action onDestroy;
    /// <summary>
    /// The most time one frame may advance the tween, so a long frame does not skip values.
    /// </summary>
    public float clampDeltaTime = float.MaxValue;

    private Action<float> onValue;
    private Vector2 fromTo;
    private float duration;
    private AnimationCurve curve;
    private bool useTimeScale = true;
    private float time = 0;

    /// <summary>
    /// A duration of 0 passes the end value at once; onFinish then runs on the next frame.
    /// </summary>
    public static TweenAction addTweenAction(GameObject gameObject, Action<float> onValue, Vector2 fromTo, float duration, AnimationCurve curve = null)
    {
        TweenAction action = gameObject.AddComponent<TweenAction>();
        action.onValue = onValue;
        action.fromTo = fromTo;
        action.duration = duration;
        action.curve = curve;
        if (duration <= 0)
        {
            onValue(fromTo.y);
        }
        return action;
    }

    public TweenAction ignoreTimeScale(bool ignore)
    {
        useTimeScale = !ignore;
        return this;
    }

    void Update()
    {
        time += Mathf.Min(useTimeScale ? Time.deltaTime : Time.unscaledDeltaTime, clampDeltaTime);
        float progress = duration > 0 ? Mathf.Clamp01(time / duration) : 1;
        onValue(Mathf.LerpUnclamped(fromTo.x, fromTo.y, curve != null ? curve.Evaluate(progress) : progress));
        if (progress >= 1)
        {
            if (onFinish != null)
            {
                onFinish();
            }
            Destroy(this);
        }
    }

    void OnDestroy()
    {
        if (onDestroy != null)
        {
            onDestroy();
        }
    }
}
