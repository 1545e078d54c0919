/*
 * Exposes a Spine SkeletonAnimation's start, complete and end callbacks as Inspector UnityEvents.
 * Awake copies UseTimeScale onto the animation. Start subscribes one handler per AnimationState
 * event; each ignores the track entry and invokes its UnityEvent.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
public class SpineAnimationEvent : MonoBehaviour
{
    public SkeletonAnimation Anim;

    public UnityEvent OnAnimationStart = new UnityEvent();
    public UnityEvent OnAnimationComplete = new UnityEvent();
    public UnityEvent OnAnimationFinish = new UnityEvent();

    public bool UseTimeScale = true;

    private void Awake()
    {
        Anim.UseTimeScale = UseTimeScale;
    }

    // Start is called before the first frame update
    void Start()
    {
        Anim.AnimationState.Start += trackEntry => OnAnimationStart.Invoke();
        // Spine raises Complete each time an animation reaches the end of its duration, including
        // every loop.
        Anim.AnimationState.Complete += trackEntry => OnAnimationComplete.Invoke();
        // Spine raises End when a track entry is replaced or cleared; this maps to
        // OnAnimationFinish.
        Anim.AnimationState.End += trackEntry => OnAnimationFinish.Invoke();
    }
}
