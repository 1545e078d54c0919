/*
 * Runs the aiming tutorial while this object is enabled. OnEnable freezes the automatic stickman
 * spawner, deactivates every item spawn in the scene, shows the aiming popup and turns on the
 * player's drag guide. A listener on the player's arrow-hit event then decides each shot: a hit on
 * a stickman raises onGuideCompleted and removes the guide, and any other hit shows the popup
 * again. OnDisable undoes these steps and uses the player, spawner and item-spawn references that
 * OnEnable stored, so it relies on OnEnable having run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class AimingGuideController : MonoBehaviour
{
    public Popup aimingGuideView;
    private UnityAction<float, ArrowController, Collision2D> playerShootAction = delegate (float damage, ArrowController arrow, Collision2D coll) {
    };
    public UnityEvent onGuideCompleted;

    private DragConsoleController player;
    private ItemSpawnController[] itemSpawns;
    private AutomaticSpawnController automaticSpawner;

    void Awake()
    {
    }

    // Use this for initialization
    void OnEnable()
    {
        blockAutomaticStickman();
        enablePlayerGuide();

        itemSpawns = GameObject.FindObjectsOfType<ItemSpawnController>();
        foreach (var itemSpawn in itemSpawns)
        {
            itemSpawn.gameObject.SetActive(false);
        }
        aimingGuideView.show();
    }

    void enablePlayerGuide()
    {
        player = FindObjectOfType<DragConsoleController>();
        player.showGuide = true;

        // The delegate is kept in a field because RemoveListener in disablePlayerGuide only
        // removes the same delegate instance that was added here.
        playerShootAction = delegate (float damage, ArrowController arrow, Collision2D coll)
        {
            // Any collider whose parents include a StickmanArcherController counts as a hit, so
            // striking a child part of the stickman also completes the guide.
            var hasStickman = coll.collider.GetComponentInParent<StickmanArcherController>() != null;
            if (hasStickman)
            {
                onGuideCompleted.Invoke();
                disablePlayerGuide();
            }
            else
            {
                aimingGuideView.show();
            }

        };
        player.archerCharacter.archer.onArrowHit.AddListener(playerShootAction);
    }

    void disablePlayerGuide()
    {
        player.showGuide = false;
        player.archerCharacter.archer.onArrowHit.RemoveListener(playerShootAction);
    }

    void blockAutomaticStickman()
    {
        automaticSpawner = GameObject.FindObjectOfType<AutomaticSpawnController>();
        automaticSpawner.setOriginPosition();

        var aStickman = automaticSpawner.GetComponentInChildren<AutomaticStickmanController>();
        aStickman.archer.archer.idle();
        // The coroutine runs on this component, so it keeps re-issuing idle after the
        // AutomaticStickmanController is destroyed on the next line. Only that component is
        // destroyed, not its GameObject, so the archer stays in the scene but is no longer driven.
        StartCoroutine(idleStickman(aStickman.archer.archer));
        Destroy(aStickman);

        automaticSpawner.forGuide = true;
    }

    /// <summary>
    /// Calls idle three times, each pair separated by 0.1 s plus an end-of-frame wait, so the
    /// archer stays idle for about the first 0.2 s of the guide.
    /// </summary>
    IEnumerator idleStickman(StickmanArcherController archer)
    {
        archer.idle();
        yield return new WaitForSeconds(0.1f);
        yield return new WaitForEndOfFrame();
        archer.idle();
        yield return new WaitForSeconds(0.1f);
        yield return new WaitForEndOfFrame();
        archer.idle();
    }

    void enableAutomaticStickman()
    {
        automaticSpawner.forGuide = false;
    }

    void OnDisable()
    {
        enableAutomaticStickman();
        disablePlayerGuide();
        // The popup is hidden only if it still exists and is active, because OnDisable can run
        // after the view was destroyed or already closed.
        if (aimingGuideView != null && aimingGuideView.gameObject.activeInHierarchy)
        {
            aimingGuideView.hide();
        }
        foreach (var itemSpawn in itemSpawns)
        {
            // Item spawns destroyed during the guide compare equal to null in Unity, so they are
            // skipped and not reactivated.
            if (itemSpawn != null)
            {
                itemSpawn.gameObject.SetActive(true);
            }
        }
    }
}
