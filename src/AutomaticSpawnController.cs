/*
 * Keeps one computer-controlled archer alive inside this object's rectangle at a time. It clones
 * the template child at a random spot that avoids other active stickmen and picks the weapon from
 * the current score. When that clone dies, it reports the death, increments the score and spawns
 * the next clone two seconds later. The score, the current clone and its starting position persist
 * between spawns, so setOriginPosition always refers to the latest clone.
 */
using Firebase.RemoteConfig;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class AutomaticSpawnController : MonoBehaviour {
    public bool isStickmanMove = false;

    public StickmanDieEvent dieEvent = new StickmanDieEvent();
    public UnityEvent onAStickmanDie = new UnityEvent();

    /// <summary>
    /// Template archer taken as child 0 in Awake, before any clone is added under this transform;
    /// every spawn is an Instantiate of it.
    /// </summary>
    private Transform automaticStickarcher;
    public bool forGuide = false;
    [NonSerialized]
    public int score = 0;
    private Transform currentStickman;
    private Transform moveableStickmanPoint;
    private Vector3 originPosition = Vector3.zero;

    void Awake() {
        automaticStickarcher = this.transform.GetChild(0);
    }

    void Start() {
        moveableStickmanPoint = this.transform.Find("StickmanMovePoint");
        // Spawning goes through Invoke by method name, here and in oldStickarcherDie, so renaming
        // spawnStickarcher silently breaks both calls.
        Invoke("spawnStickarcher", 0);
    }

    private void spawnStickarcher() {
        var thisRect = this.GetComponent<RectTransform>();
        var archerRect = this.automaticStickarcher.GetComponent<RectTransform>();
        Vector3 position = getRandomPosition(thisRect, archerRect);
        var childs = allStickman(this.transform);
        int avoidCount = 0;
        // Tries at most ten new random spots; after that the last spot is used even if it still
        // overlaps another stickman.
        while (isOverlap(position, archerRect, childs) && avoidCount < 10) {
            avoidCount++;
            position = getRandomPosition(thisRect, archerRect);
        }
        var newStickmanTransform = Instantiate(automaticStickarcher, this.transform, false);
        var newStickmanUpdater = newStickmanTransform.GetComponentInChildren<StickmanUpdater>(true);

        int[] spawnIds = getAutomaticStickmanSpawnID(score);
        // The score picks an entry cyclically: at score 28 the ids are {6, -1} and 28 % 2 = 0
        // gives weapon 6, while at score 29 the entry is -1, which means a random weapon index.
        int id = spawnIds[score % spawnIds.Length];
        if (id < 0) {
            id = UnityEngine.Random.Range(0, WeaponPref.weapons.Length);
        }
        newStickmanUpdater.stickmanName = WeaponPref.weapons[id].resourceName;
        newStickmanTransform.gameObject.SetActive(true);
        // Recorded after activation but before the move below, so this is the position inherited
        // from the template; setOriginPosition returns the clone here.
        originPosition = newStickmanTransform.position;
        if (!forGuide) {
            // The sampled position is where the rect centre should go, so the world offset of the
            // rect centre from the pivot is subtracted to place the pivot.
            newStickmanTransform.position = position - this.transform.TransformVector(archerRect.rect.center);
        } else {
            // A guide clone keeps the template position and loses its AI controller, so it never
            // shoots.
            Destroy(newStickmanTransform.GetComponentInChildren<AutomaticStickmanController>(true));
        }
        // The lambda captures this particular clone, so each death reports its own character and
        // then schedules exactly one replacement.
        newStickmanUpdater.onDie.AddListener(() => {
            dieEvent.Invoke(newStickmanUpdater.stickman);
            oldStickarcherDie(newStickmanTransform);
        });
        if (isStickmanMove) {
            var movableObject = newStickmanUpdater.gameObject.AddComponent<MovableObject>();
            movableObject.speed = 120;
            movableObject.loopType = iTween.LoopType.pingPong;
            var points = moveableStickmanPoint;
            // The single shared move-point object is reused for every moving clone; only its x is
            // aligned with the new clone, and its y and z are kept.
            points.position = new Vector3(newStickmanUpdater.transform.position.x, points.position.y, points.position.z);
            movableObject.points = points;
        }
        currentStickman = newStickmanTransform;
    }

    /// <summary>
    /// Upper bounds are inclusive, so score 5 still returns {0} and score 6 returns {3}; above 50
    /// every spawn gets a random weapon. Callers index the result by score modulo its length.
    /// </summary>
    public int[] getAutomaticStickmanSpawnID(int score) {
        int[] ids;
        if (score <= 5) {
            ids = new int[] { 0 };
        } else if (score <= 10) {
            ids = new int[] { 3 };
        } else if (score <= 15) {
            ids = new int[] { 4 };
        } else if (score <= 20) {
            ids = new int[] { 2 };
        } else if (score <= 25) {
            ids = new int[] { 1 };
        } else if (score <= 30) {
            ids = new int[] { 6, -1 };
        } else if (score <= 35) {
            ids = new int[] { 7, -1 };
        } else if (score <= 40) {
            ids = new int[] { 5, -1 };
        } else if (score <= 45) {
            ids = new int[] { 6, -1 };
        } else if (score <= 50) {
            ids = new int[] { 5, -1 };
        } else {
            ids = new int[] { -1 };
        }
        return ids;
    }

    public void setOriginPosition() {
        if (currentStickman == null) return;
        currentStickman.position = originPosition;
    }

    /// <summary>
    /// Gathers the direct children that are active and carry a StickmanUpdater; the inactive
    /// template is therefore skipped.
    /// </summary>
    private RectTransform[] allStickman(Transform spawner) {
        List<RectTransform> rectTransforms = new List<RectTransform>();
        for (int i = 0; i < this.gameObject.transform.childCount; i++) {
            var c = this.gameObject.transform.GetChild(i).GetComponent<RectTransform>();
            if (c.GetComponent<StickmanUpdater>() && c.gameObject.activeSelf) {
                rectTransforms.Add(c);
            }
        }
        return rectTransforms.ToArray();
    }

    /// <summary>
    /// Returns one entry per direct child, in child order; a child without a RectTransform leaves a
    /// null entry.
    /// </summary>
    public static RectTransform[] getChildren(Transform parent) {
        RectTransform[] children = new RectTransform[parent.transform.childCount];
        for (int i = 0; i < parent.transform.childCount; i++) {
            children[i] = parent.transform.GetChild(i).GetComponent<RectTransform>();
        }
        return children;
    }

    private bool isOverlap(Vector3 position, RectTransform archerRectTransform, RectTransform[] otherRectTransform) {
        // Stops at the first overlapping rect; an empty array yields false.
        foreach (var rect in otherRectTransform) {
            if (isOverlap(position, archerRectTransform, rect))
                return true;
        }
        return false;
    }

    private bool isOverlap(Vector3 position, RectTransform archerRectTransform, RectTransform anotherRectTransform) {
        // The candidate is not placed yet, so its bounds are built from the sampled position plus
        // the archer rect's transformed min and max offsets; the other rect uses its real world
        // corners.
        Vector2 minPos1 = position + archerRectTransform.TransformVector(archerRectTransform.rect.min);
        Vector2 maxPos1 = position + archerRectTransform.TransformVector(archerRectTransform.rect.max);

        Vector2 minPos2 = anotherRectTransform.TransformPoint(anotherRectTransform.rect.min);
        Vector2 maxPos2 = anotherRectTransform.TransformPoint(anotherRectTransform.rect.max);

        // Axis-aligned bounds test in world x and y; edges that only touch count as overlapping
        // because the comparisons use >= and <=.
        return maxPos1.x >= minPos2.x && minPos1.x <= maxPos2.x &&
            maxPos1.y >= minPos2.y && minPos1.y <= maxPos2.y;
    }

    private Vector2 getRandomPosition(RectTransform rectTransform, RectTransform archerRectTransform) {
        // Insets the spawn area by half the archer's size on every side, so a centre sampled in
        // the inset area keeps the whole archer inside the area.
        Vector3 padding = rectTransform.TransformVector(archerRectTransform.rect.size / 2f);
        var minPos = (Vector2)rectTransform.TransformPoint(rectTransform.rect.min) + (Vector2)padding;
        var maxPos = (Vector2)rectTransform.TransformPoint(rectTransform.rect.max) - (Vector2)padding;
        return new Vector2(
                    UnityEngine.Random.Range(minPos.x, maxPos.x),
                    UnityEngine.Random.Range(minPos.y, maxPos.y)
                );
    }

    private void oldStickarcherDie(Transform archer) {
        // Movement and its tweens are removed from the dead clone so it stops moving while the
        // next one is pending.
        if (archer.GetComponentInChildren<MovableObject>(true) != null) {
            Destroy(archer.GetComponentInChildren<MovableObject>(true));
            foreach (var tween in archer.GetComponentsInChildren<iTween>(true)) {
                Destroy(tween);
            }
        }
        // Listeners run before score++, so they still see the score of the stickman that just
        // died.
        onAStickmanDie.Invoke();
        score++;
        Invoke("spawnStickarcher", 2);
    }

    /// <summary>
    /// Raises the template's healthScale from 1 to 1.5 and returns true; once it is no longer 1,
    /// later calls change nothing and return false.
    /// </summary>
    public bool superHealth()
    {
        var archer = automaticStickarcher.GetComponentInChildren<StickmanUpdater>(true);
        if (archer.healthScale == 1)
        {
            archer.healthScale = 1.5f;
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Serializable event type so inspector listeners can receive the dead character.
    /// </summary>
    [Serializable]
    public class StickmanDieEvent : UnityEvent<StickmanArcherCharacter> { };
}
