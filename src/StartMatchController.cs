/*
 * Shows the "player vs opponent" intro and fires onStartCompleted at most once. After firing, the
 * field is nulled, so every later trigger returns early. The triggers are startGame, fullyHide,
 * OnDisable and five real-time timers set in Start. startCount hooks a one-shot callback onto that
 * event and activates the object.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class StartMatchController : MonoBehaviour
{
    public Text text;

    public static float sceneInitializeStandardTime = 1f;
    public static float startMatchCountStandardTime = 3f;

    public UnityEvent onStartCompleted = new UnityEvent();

    Animator _anim;

    Animator anim
    {
        get
        {
            if (_anim == null)
            {
                _anim = GetComponent<Animator>();
            }
            return _anim;
        }
    }

    void Start()
    {
        // OnlineLoadingCommunicate.pairedInformation must already be set.
        text.text = FOnUsername.getUsername() + $" <size=42>vs</size> " + OnlineLoadingCommunicate.pairedInformation.name;
        // Timers at 4, 5, 6, 7 and 8 s of real time. The first to fire wins and the rest find the
        // field null. Real time lets them fire even when Time.timeScale is 0.
        for (int i = 0; i < 5; i++)
        {
            int second = 4 + i;
            StartCoroutine(
             UniGOFunc.delayCoroutineRealtime(
                 delegate {
                     if (onStartCompleted == null) return;
                     onStartCompleted.Invoke();
                     onStartCompleted = null;
                 }, second));
        }
        VibrateButtonController.Vibrate();
    }

    public void startCount(Action onCountCompleted)
    {
        // Must run before any trigger fires; after that, onStartCompleted is null and the listener
        // can't be added.
        onStartCompleted.AddListener(
            delegate {
                if (onStartCompleted == null) return;
                onCountCompleted.Invoke();
                // Nulling the callback means it runs at most once.
                onCountCompleted = null;
            }
            );
        gameObject.SetActive(true);
    }

    public void startGame()
    {
        if (onStartCompleted == null) return;
        onStartCompleted.Invoke();
        onStartCompleted = null;
    }
    public void fullyHide()
    {
        if (onStartCompleted == null) return;
        onStartCompleted.Invoke();
        onStartCompleted = null;

        gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        // Disabling the intro also counts as finishing it.
        if (onStartCompleted == null) return;
        onStartCompleted.Invoke();
        onStartCompleted = null;
    }
}
