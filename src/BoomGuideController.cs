/*
 * Runs the bomb tutorial while enabled. OnEnable freezes the automatic spawner, deactivates every
 * item spawn and shows the guide view. It then instantiates a bomb prefab on the top-sorted
 * canvas, positioned directly above the player at that canvas's top edge. When the bomb explodes,
 * onGuideCompleted is raised and the view is hidden. OnDisable releases the spawner and
 * reactivates any item spawns that still exist.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class BoomGuideController : MonoBehaviour
{
    public BoomController boomPrefab;
    public Transform boomGuideView;
    public UnityEvent onGuideCompleted;

    private ItemSpawnController[] itemSpawns;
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

        boomGuideView.gameObject.SetActive(true);

        //Create Boom Guide
        DragConsoleController player = FindObjectOfType<DragConsoleController>();
        var canvases = FindObjectsOfType<Canvas>();
        // OrderBy sorts ascending, so LastOrDefault picks the canvas with the highest
        // sortingOrder. This needs at least one Canvas in the scene, otherwise the transform
        // access below fails.
        var sortedCanvases = canvases.OrderBy(_canvas => _canvas.sortingOrder);
        Transform parent = sortedCanvases.LastOrDefault().transform;
        BoomController boom = Instantiate(boomPrefab, parent, false);
        // As the first sibling, the bomb is drawn beneath the canvas's other UI children.
        boom.transform.SetAsFirstSibling();
        boom.onExplode.AddListener(delegate
        {
            onGuideCompleted.Invoke();
            boomGuideView.gameObject.SetActive(false);
        });


        // x and z come from the player's archer, and y is the world height of the parent rect's
        // max corner. This places the bomb at the top edge of the canvas directly above the
        // player.
        boom.transform.position = new Vector3(
            player.archerCharacter.transform.position.x,
            parent.TransformPoint(parent.GetComponent<RectTransform>().rect.max).y,
            player.archerCharacter.transform.position.z
            );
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
        enableAutomaticStickman();

        foreach (var itemSpawn in itemSpawns)
        {
            if (itemSpawn != null)
            {
                itemSpawn.gameObject.SetActive(true);
            }
        }
    }

}
