/*
 * While enabled, shows the play-button guide view and waits for a touch-down on the guide button.
 * The first touch raises onGuideCompleted and unsubscribes itself, so later touches don't raise it
 * again. OnDisable also removes the listener in case the guide is left before any touch.
 */
using UnityEngine;
using UnityEngine.Events;

public class PlayButtonGuideController : MonoBehaviour
{
    public RectTransformTouch playTouchGuideButton;
    public Transform playTouchGuideView;
    public UnityEvent onGuideCompleted;

    private UnityAction itemTouched = delegate { };
    private ItemSpawnController[] itemSpawns;

    // Use this for initialization
    void Start()
    {
    }

    // Use this for initialization
    void OnEnable()
    {   
        // Stored in a field so the same delegate instance can be removed both here and in
        // OnDisable.
        itemTouched = delegate
        {
            onGuideCompleted.Invoke();
            playTouchGuideButton.onTouchDown.RemoveListener(itemTouched);
        };

        playTouchGuideButton.onTouchDown.AddListener(itemTouched);
        playTouchGuideView.gameObject.SetActive(true);
    }

    void OnDisable()
    {
        playTouchGuideButton.onTouchDown.RemoveListener(itemTouched);
    }
}
