/*
 * Plays the in-game tutorials as one coroutine, in order: aiming, bomb, then the item super-damage
 * guide. Each step is skipped when its GuidePref flag is already set. For a step that runs, only
 * its guide object is activated among its siblings, and its completion event sets the flag and
 * releases a local wait flag that the coroutine polls every 0.1 s. If any step ran, a
 * congratulation view appears, and the object finally deactivates itself. The static inGuide
 * reflects whether the sequence is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GamePlayGuideController : MonoBehaviour
{
    /// <summary>
    /// A static flag shared with other code. The coroutine clears it, sets it again before the
    /// steps, and OnDisable clears it when the object is deactivated.
    /// </summary>
    public static bool inGuide = false;
    public AimingGuideController aimGuide;
    public BoomGuideController boomGuide;
    public SuperDamageGuideController superDamageGuide;
    public ItemPanelButton itemPanelButton;
    public Transform congratulationView;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(startGuide());
    }

    IEnumerator startGuide()
    {
        inGuide = false;

        yield return new WaitForSeconds(0.01f);
        yield return new WaitForEndOfFrame();

        yield return new WaitForSeconds(0.01f);
        yield return new WaitForEndOfFrame();

        bool hasGuided = false;

        inGuide = true;
        if (!GuidePref.isAimingGuided.getValue())
        {
            // The aiming guide needs weapon index 0 in a scene named PlayingScene
            // (case-insensitive). Otherwise it selects weapon 0, sets the left hand and loads the
            // playing scene, then waits a frame before continuing.
            if (WeaponPref.getCurrentActiveWeapon().index != 0 || !this.gameObject.scene.name.Equals("PlayingScene", System.StringComparison.OrdinalIgnoreCase))
            {
                WeaponPref.weapons[0].setActive();
                GamePref.setLeftHand(true);
                SceneManager.playingScene();
                yield return new WaitForEndOfFrame();
                yield return null;
            }

            hasGuided = true;
            bool stopAim = false;
            startAimingGuide(delegate ()
            {
                stopAim = true;
            });

            // Polled in 0.1 s steps, so the next step can start up to 0.1 s after the completion
            // event fires.
            while (!stopAim)
            {
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(0.5f);
        }

        if (!GuidePref.isBoomGuided.getValue())
        {
            hasGuided = true;
            bool stopAim = false;
            startBoomGuide(delegate ()
            {
                stopAim = true;
            });

            while (!stopAim)
            {
                yield return new WaitForSeconds(0.1f);
            }
            // After the bomb guide, the delay is 1 s if the player is alive, otherwise 3 s.
            yield return new WaitForSeconds(PlayingSceneController.instance.playerAlive ? 1f : 3f);
        }

        if (!GuidePref.isItemGuided.getValue())
        {
            hasGuided = true;
            bool stopAim = false;
            // The item panel is opened before the super-damage guide is activated.
            itemPanelButton.showPanel();
            startSuperDamageGuide(delegate ()
            {
                stopAim = true;
            });

            while (!stopAim)
            {
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(0f);
        }

        // The congratulation view appears only when at least one step actually ran in this pass.
        if (hasGuided)
        {
            yield return new WaitForSeconds(0.8f);
            congratulationView.gameObject.SetActive(true);
            Debug.Log("Done guide");
        }

        // Deactivating triggers OnDisable, which clears inGuide.
        this.gameObject.SetActive(false);
    }

    // Use this for initialization
    void OnEnable()
    {
        inGuide = true;
    }

    void OnDisable()
    {
        inGuide = false;
    }

    void startAimingGuide(System.Action onComplete)
    {
        // RemoveAllListeners affects only listeners added from script, so repeated starts don't
        // stack completion callbacks; inspector-assigned listeners stay.
        aimGuide.onGuideCompleted.RemoveAllListeners();
        aimGuide.onGuideCompleted.AddListener(delegate ()
        {
            GuidePref.isAimingGuided.setValue(true);
            onComplete();
        });

        SingleActive(aimGuide.transform);
    }

    void startBoomGuide(System.Action onComplete)
    {
        boomGuide.onGuideCompleted.RemoveAllListeners();
        boomGuide.onGuideCompleted.AddListener(delegate ()
        {
            GuidePref.isBoomGuided.setValue(true);
            onComplete();
        });

        SingleActive(boomGuide.transform);
    }

    void startSuperDamageGuide(System.Action onComplete)
    {
        superDamageGuide.onGuideCompleted.RemoveAllListeners();
        superDamageGuide.onGuideCompleted.AddListener(delegate ()
        {
            GuidePref.isItemGuided.setValue(true);
            onComplete();
        });

        SingleActive(superDamageGuide.transform);
    }

    /// <summary>
    /// Deactivates every other child of the same parent, which fires OnDisable on a previously
    /// active guide, and then activates the target, which fires its OnEnable. The target must have
    /// a parent.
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
