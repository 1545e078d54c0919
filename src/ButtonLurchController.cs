/*
 * Plays a "Lurch" clip from Resources on a button, plays a click sound, and raises onTouched on
 * press and onClicked on click. Awake loads the clip and attaches it to an Animation on
 * LurchTransform, or on this object when LurchTransform is unset. Input comes from one of two
 * sources. If animateonEventTrigger is set, EventTrigger entries route pointer events. Otherwise
 * Update tests mouse press and release against the RectTransform itself. The animation is stepped
 * in real time, so it still plays while the time scale is zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class ButtonLurchController : MonoBehaviour
{

    Animation anim;
    AnimationClip clip;
    AudioClip clickSound;
    public Transform LurchTransform;



    void Awake()
    {
        clickSound = Resources.Load("click", typeof(AudioClip)) as AudioClip;
        clip = Resources.Load("Lurch", typeof(AnimationClip)) as AnimationClip;
        // The Animation is reused if present and added if not, so the clip always has a component
        // to play on.
        if (LurchTransform != null)
        {
            anim = LurchTransform.GetComponent<Animation>();
            if (anim == null)
            {
                anim = LurchTransform.gameObject.AddComponent<Animation>();
            }

        }
        else
        {
            anim = GetComponent<Animation>();
            if (anim == null)
            {
                anim = gameObject.AddComponent<Animation>();
            }
        }
        anim.AddClip(clip, clip.name);
        anim[clip.name].wrapMode = WrapMode.Once;
        // A WrapMode.Once state on layer 100 sits above lower layers, so the lurch can play over
        // other clips on the same Animation.
        anim[clip.name].layer = 100;
        if (animateonEventTrigger)
        {
            // A fully transparent Image gives the object a graphic for pointer events to hit,
            // without drawing anything.
            if (this.GetComponent<Image>() == null)
            {
                var image = this.gameObject.AddComponent<Image>();
                image.color = new Color(1, 1, 1, 0);
            }

            EventTrigger trigger = GetComponent<EventTrigger>();
            if (trigger == null)
            {
                trigger = gameObject.AddComponent<EventTrigger>();
            }
            EventTrigger.Entry pointerEnter = new EventTrigger.Entry();
            // The handler named onPointerEnter is bound to PointerDown, so the lurch and sound
            // start on press. The click event is bound separately below.
            pointerEnter.eventID = EventTriggerType.PointerDown;
            pointerEnter.callback.AddListener(onPointerEnter);
            trigger.triggers.Add(pointerEnter);
            EventTrigger.Entry pointerClick = new EventTrigger.Entry();
            pointerClick.eventID = EventTriggerType.PointerClick;
            pointerClick.callback.AddListener(onPointerClicked);
            trigger.triggers.Add(pointerClick);

        }
    }
    void OnEnable()
    {

        // Sampling at normalized time 0 and stopping puts the object back in the clip's first pose
        // each time it is enabled.
        anim[clip.name].normalizedTime = 0;
        anim.Play(clip.name);
        anim.Sample();
        anim.Stop();

    }
    void OnDisable()
    {
    }
    void Update()
    {
        if (!animateonEventTrigger)
        {
            if (Input.GetMouseButtonDown(0))
            {
                var rttr = GetComponent<RectTransform>();
                // The mouse and the rect corners are compared in world space. The inequalities are
                // strict, so a point exactly on an edge counts as outside.
                Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Vector2 a = rttr.TransformPoint(rttr.rect.min);
                Vector2 b = rttr.TransformPoint(rttr.rect.max);

                if (mousePos.x > a.x
                    && mousePos.x < b.x
                    && mousePos.y > a.y
                    && mousePos.y < b.y
                    )
                {
                    onPointerEnter();
                    // handon records that the press began inside the rect. A later release fires
                    // onClicked only if both the press and the release were inside.
                    handon = true;
                }
                else
                {
                    handon = false;
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                var rttr = GetComponent<RectTransform>();
                Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Vector2 a = rttr.TransformPoint(rttr.rect.min);
                Vector2 b = rttr.TransformPoint(rttr.rect.max);

                if (mousePos.x > a.x
                    && mousePos.x < b.x
                    && mousePos.y > a.y
                    && mousePos.y < b.y
                    && handon)
                {
                    onPointerClicked();
                }
                handon = false;
            }
        }
    }
    public UnityEvent onClicked = new UnityEvent();
    void onPointerClicked(BaseEventData data = null)
    {
        onClicked.Invoke();
    }
    public UnityEvent onTouched = new UnityEvent();
    void onPointerEnter(BaseEventData data = null)
    {
        // While this component is disabled, no animation, event or sound is triggered.
        if (!this.enabled)
        {
            return;
        }
        // Stopping earlier coroutines restarts the lurch from zero, so rapid presses never leave
        // two stepping loops fighting over the same state.
        StopAllCoroutines();
        if (Lurch)
        {
            StartCoroutine(PlayAnimation(anim, clip.name, false));
        }
        onTouched.Invoke();
        SoundController.i.AudioSource.PlayOneShot(clickSound);
    }
    /// <summary>
    /// With useTimeScale false, the clip is advanced by hand using real time, so it also runs while
    /// Time.timeScale is zero. With true, the Animation plays it normally and onComplete is never
    /// called.
    /// </summary>
    public IEnumerator PlayAnimation(Animation animation, string clipName, bool useTimeScale, System.Action onComplete = null)
    {
        if (!useTimeScale)
        {
            AnimationState _currState = animation[clipName];

            bool isPlaying = true;
            float _startTime = 0.0f;
            float _progressTime = 0.0f;
            float _timeAtLastFrame = 0.0f;
            float _timeAtCurrentFrame = 0.0f;
            float deltaTime = 0.0f;

            animation.Play(clipName);
            _timeAtLastFrame = Time.realtimeSinceStartup;


            while (isPlaying)
            {
                _timeAtCurrentFrame = Time.realtimeSinceStartup;
                deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
                _timeAtLastFrame = _timeAtCurrentFrame;

                _progressTime += deltaTime;
                // The normalized time is elapsed real time over clip length. For a 0.25 s clip
                // after 0.3 s this gives 1.2, and the loop ends because the clip does not loop.
                _currState.normalizedTime = _progressTime / _currState.length;
                animation.Sample();

                if (_progressTime >= _currState.length)
                {
                    if (_currState.wrapMode != WrapMode.Loop)
                    {
                        isPlaying = false;
                    }

                    else
                    {
                        // A looping clip starts again from zero and never leaves this loop, so
                        // onComplete is never reached for it.
                        _progressTime = 0.0f;
                    }

                }

                yield return new WaitForEndOfFrame();
            }
            // onComplete runs one frame after the last sampled frame.
            yield return null;
            if (onComplete != null)
            {
                onComplete();
            }
        }
        else
        {
            animation.Play(clipName);
        }
    }

    public bool animateonEventTrigger = true;
    public bool Lurch = true;
    bool handon;


}
