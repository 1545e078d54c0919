/*
 * Runs the super-damage item guide while enabled. OnEnable freezes the automatic spawner,
 * deactivates every item spawn, shows the guide view and listens to the player's onShootable
 * event. onGuideCompleted is raised for each shootable event that occurs while the guide view is
 * inactive in the hierarchy, that is, after it has been dismissed. OnDisable removes the listener,
 * releases the spawner and reactivates any item spawns that still exist.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SuperDamageGuideController : MonoBehaviour
{

    public RectTransformTouch closeTouch;
    public Transform superDamageGuideView;
    public UnityEvent onGuideCompleted;

    private UnityAction itemTouched = delegate { };
    private ItemSpawnController[] itemSpawns;
    private UnityAction<float, float, Vector3> playerShootAction = delegate (float force, float angle, Vector3 dest)
    {
    };
    private DragConsoleController player;
    private AutomaticSpawnController automaticSpawner;

    // Use this for initialization
    void Start()
    {

    }

    // Use this for initialization
    void OnEnable()
    {
        blockAutomaticStickman();

        itemSpawns = GameObject.FindObjectsOfType<ItemSpawnController>();
        foreach (var itemSpawn in itemSpawns)
        {
            itemSpawn.gameObject.SetActive(false);
        }

        player = FindObjectOfType<DragConsoleController>();

        // Kept in a field so that OnDisable can remove this exact delegate instance.
        playerShootAction = delegate (float force, float angle, Vector3 dest)
        {
            // activeInHierarchy is also false when an ancestor of the view is inactive, so hiding
            // a parent counts as dismissing it too.
            if (!superDamageGuideView.gameObject.activeInHierarchy)
            {
                onGuideCompleted.Invoke();
            }
        };
        player.onShootable.AddListener(playerShootAction);
        superDamageGuideView.gameObject.SetActive(true);
    }

    IEnumerator workUntil(System.Func<bool> action)
    {
        while (!action())
        {
            yield return new WaitForSeconds(0.1f);
        }
    }

    void enablePlayerGuide()
    {
    }

    void disablePlayerGuide()
    {
    }

    void blockAutomaticStickman()
    {
        automaticSpawner = GameObject.FindObjectOfType<AutomaticSpawnController>();
        automaticSpawner.setOriginPosition();
        // Only the AutomaticStickmanController component is destroyed; its GameObject stays.
        Destroy(automaticSpawner.GetComponentInChildren<AutomaticStickmanController>());
        automaticSpawner.forGuide = true;
    }

    void enableAutomaticStickman()
    {
        automaticSpawner.forGuide = false;
    }

    void OnDisable()
    {
        player.onShootable.RemoveListener(playerShootAction);
        enableAutomaticStickman();

        foreach (var itemSpawn in itemSpawns)
        {
            // Item spawns destroyed during the guide compare equal to null in Unity, so they are
            // skipped.
            if (itemSpawn != null)
            {
                itemSpawn.gameObject.SetActive(true);
            }
        }
    }
}
