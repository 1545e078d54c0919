/*
 * On Start, after an end-of-frame wait, runs the start-menu play-button guide once if
 * isStartGuided is unset. Only the guide object is activated among its siblings. Its completion
 * sets the flag and releases the coroutine, which polls every 0.1 s. Unlike the in-game sequence,
 * this object is not deactivated afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StartMenuGuideController : MonoBehaviour
{
    public PlayButtonGuideController playButtonGuide;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(startGuide());
    }

    IEnumerator startGuide()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(0f);

        if (!GuidePref.isStartGuided.getValue())
        {
            bool stopAim = false;
            startPlayButtonGuide(delegate ()
            {
                stopAim = true;
            });

            // Polled in 0.1 s steps until the completion callback sets stopAim.
            while (!stopAim)
            {
                yield return new WaitForSeconds(0.1f);
            }

            yield return new WaitForSeconds(0f);
        }
    }
    void startPlayButtonGuide(System.Action onComplete)
    {
        // Clears listeners added from script so that a repeated start doesn't stack callbacks.
        playButtonGuide.onGuideCompleted.RemoveAllListeners();
        playButtonGuide.onGuideCompleted.AddListener(delegate ()
        {
            GuidePref.isStartGuided.setValue(true);
            onComplete();
            Debug.Log("Completed start guide");
        });

        SingleActive(playButtonGuide.transform);
    }

    /// <summary>
    /// Deactivates all other children of the same parent and then activates the target; the target
    /// must have a parent.
    /// </summary>
    void SingleActive(Transform transform)
    {
        foreach (Transform sibling in transform.parent)
        {
            if (sibling != transform)
            {
                sibling.gameObject.SetActive(false);
            }
        }

        transform.gameObject.SetActive(true);
    }
}
