/*
 * Drives one archer automatically. On Start it finds the hand bone, hooks death and freeze events
 * and begins repeatedly calling orderShot. Each shot picks the first character on another layer,
 * chooses an angle and force, and chains three coroutines: bow, then pull, then shot. Bow and pull
 * animate through iTween ValueTo callbacks, and shot fires at a random point on the rival. Every
 * few shots the aim point falls inside the rival's rect; otherwise it lies outside it. Freezing
 * cancels all pending invokes and coroutines, and unfreezing restarts the schedule.
 */
using Firebase.RemoteConfig;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class AutomaticStickmanController : MonoBehaviour {
    public StickmanUpdater stickmanUpdater;
    [NonSerialized]
    public StickmanArcherCharacter archer;
    public string[] rivalsTag;
    private StickmanArcherCharacter rival;
    private Transform bowAxis;
    private int shotCount = 0;

    public float minForce = 200f;
    public float maxForce = 400f;
    public float minNAngle = 0.3f;
    public float maxNAngle = 1f;
    public float minimumAngle = -50.1f;
    public float maximumAngle = 49.9f;
    private int rivalPerfectShotCount = 3;
    private int currentRivalPerfectShotCount = 1;
    [NonSerialized]
    public UnityEvent onDie = new UnityEvent();

    public static int perfectShotCountMin = 3;
    public static int perfectShotCountMax = 6;

    public static float shootDelay = 4.5f;

    void Start() {
        archer = stickmanUpdater.stickman;
        // LINQ First throws if no child named exactly "Hand_HHHAND" exists, so the hand bone is a
        // hard requirement.
        bowAxis = getAllChildByName(archer.archer.GetComponent<StickmanStartGenerator>().childs, "Hand_HHHAND").First().transform;
        archer.onDie.AddListener(onStickmanArcherDie);
        updateRival();
        rivalPerfectShotCount = UnityEngine.Random.Range(3, 6);
        orderShootable();
        archer.onFreeze.AddListener(orderFreeze);
        archer.onUnfreeze.AddListener(orderShootable);
    }

    private void orderShootable() {
        // Clears any existing schedule first, so repeated unfreezes never stack several repeating
        // shots.
        orderFreeze();
        // The period scales with arrow loading time: a loading time of 0.2 gives 4.5 s between
        // shots, and 0.4 gives 9 s.
        InvokeRepeating("orderShot", 0.5f, shootDelay * (stickmanUpdater.stickman.archer.arrowLoadingTime / 0.2f));
    }

    private void orderFreeze() {
        StopAllCoroutines();
        // CancelInvoke stops the repeating orderShot; StopAllCoroutines drops any bow, pull or
        // shot still waiting.
        CancelInvoke();
    }

    private void onStickmanArcherDie() {
        onDie.Invoke();
        // Removes only this controller; the archer object itself stays.
        Destroy(this);
    }

    void updateRival() {
        // The rival is the first character whose layer differs from this archer's, or null when
        // there is none, which skips the shot.
        rival = FindObjectsOfType<StickmanArcherCharacter>()
            .Where((rivalArcher) => rivalArcher.gameObject.layer != archer.gameObject.layer)
            .FirstOrDefault();
    }

    private void orderShot() {
        var sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        // No shot is taken while the playing scene or the online loading scene is not in play.
        if ((sceneName.Contains("PlayingScene") && !PlayingSceneController.playing) ||
            (sceneName.Contains("Loading") && OnlineLoadingSceneController.instance != null && !OnlineLoadingSceneController.playing)) {
            return;
        }
        updateRival();
        if (rival == null) return;
        float n = UnityEngine.Random.Range(0f, 1f);
        // n lies in [0, 1], so force ranges from minForce to minForce + maxForce, 200 to 600 with
        // the defaults.
        float force = minForce + n * maxForce;
        float normalizedAngle = UnityEngine.Random.Range(minNAngle, maxNAngle);

        // An angle of 0.5 is used when the rival is no more than 100 units lower or is moving; the
        // check below can override it.
        if (rival.archer.transform.position.y >= archer.transform.position.y - 100) {
            normalizedAngle = 0.5f;
        } else if (rival.GetComponentInParent<MovableObject>() != null) {
            normalizedAngle = 0.5f;
        }
        if (archer.GetComponentInParent<MovableObject>() == null) {
            // A stationary archer placed higher than 100 local units goes back to a random angle.
            if (archer.transform.localPosition.y > 100) {
                normalizedAngle = UnityEngine.Random.Range(minNAngle, maxNAngle);
            }
        }
        shotCount++;

        float randomHit = 0;
        // Int Random.Range excludes the maximum, so the threshold is 3, 4 or 5 and is redrawn on
        // every shot. The counter starts at 1 and returns to 1 after a hit, so an inside-rect shot
        // comes after at least two shots aimed outside it.
        if (currentRivalPerfectShotCount >= UnityEngine.Random.Range(perfectShotCountMin, perfectShotCountMax)) {
            currentRivalPerfectShotCount = 0;
            rivalPerfectShotCount = UnityEngine.Random.Range(3, 6);
            randomHit = 1;
        } else {
            randomHit = -1;
        }
        currentRivalPerfectShotCount++;
        if (archer.name.Contains("Knife")) {
            // Archers whose name contains "Knife" use a low angle range of 0.12 to 0.35.
            normalizedAngle = UnityEngine.Random.Range(0.12f, 0.35f);
        }
        StartCoroutine(orderShot(normalizedAngle, force, 1, 1, rival.archer.transform, randomHit));
    }

    // random hit : if random hit == -1 ==> hit out range center 
    //              if random hit is float ==> hit nearly center. 0 is nearest and 1 is furthest
    public static Vector2 getRandomPosition(RectTransform rectTransform, float randomHit) {
        // A rival without a MovableObject above it gets a point inside or outside its rect. A
        // moving rival instead gets a point along its move path.
        var mo = rectTransform.GetComponentInParent<MovableObject>();
        if (mo == null) {
            // randomly output in static stickman
            var r = rectTransform;
            Vector2 xyGlobal;
            if (randomHit >= 0) {
                // randomHit 0 gives t = 0.5, the exact centre; randomHit 1 allows any t from 0 to
                // 1, anywhere in the rect.
                xyGlobal = r.TransformPoint(Vector2.LerpUnclamped(
                    r.rect.min, r.rect.max, UnityEngine.Random.Range(0.5f - (randomHit * 0.5f), 0.5f + (randomHit * 0.5f))));
            } else {
                // For -1, dir lies in [-1, 1]; a negative dir is used as t below the rect min, and
                // a positive one becomes 1 + dir beyond the max, so the point falls up to one rect
                // size outside.
                var dir = UnityEngine.Random.Range(randomHit, -randomHit);
                xyGlobal = r.TransformPoint(Vector2.LerpUnclamped(
                    r.rect.min, r.rect.max, dir < 0 ? dir : 1 + dir));
            }
            // Only the height varies; x is pinned to the target's transform position.
            xyGlobal.x = rectTransform.position.x;
            return xyGlobal;
        }
        // Expects a "StickmanMovePoint" sibling of the MovableObject holding at least two path
        // children; randomHit is ignored on this path.
        var stickmanMovePoint = mo.transform.parent.Find("StickmanMovePoint");

        // randomly output in running stickman
        Vector2 size = rectTransform.TransformVector(rectTransform.rect.size / 2);
        Vector2 pos0 = stickmanMovePoint.GetChild(0).position;
        Vector2 pos1 = stickmanMovePoint.GetChild(1).position;
        // Orders the two path ends by height, then raises both by half the target's world height
        // before picking a point between them.
        if (pos1.y < pos0.y) {
            var temp = pos0;
            pos0 = pos1;
            pos1 = temp;
        }
        pos0 += new Vector2(0, size.y);
        pos1 += new Vector2(0, size.y);
        return Vector2.Lerp(pos0, pos1, UnityEngine.Random.Range(0f, 1f));
    }

    private IEnumerator orderShot(float normalizedAngle, float force, float shotDelay, float delay, Transform destination, float randomHit) {
        yield return new WaitForSeconds(delay);
        float normalizedForce = UnityEngine.Mathf.Max(0, Mathf.Min(1, (force - minForce) / (maxForce)));
        // Bow lasts half the normalized angle, e.g. 0.25 s for 0.5. Pull starts when bow ends, and
        // the shot fires bowDuration + 0.3 + shotDelay after this point: 1.55 s with those
        // numbers, plus the initial 1 s delay.
        var bowDuration = normalizedAngle * 0.5f;
        var pullDuration = 0.3f;
        StartCoroutine(bow(normalizedAngle, bowDuration, 0));
        var minPull = minForce / (minForce + maxForce);
        StartCoroutine(pull(1, pullDuration, bowDuration));
        StartCoroutine(shot(force, normalizedToAngle(normalizedAngle), destination, randomHit,
        bowDuration + pullDuration + shotDelay));
    }

    private float normalizedToAngle(float normalizedAngle) {
        // A mirrored archer reflects the range about 90°: the defaults become 230.1 to 130.1, so
        // 0.5 gives 180.1 instead of -0.1.
        if (archer.archer.transform.lossyScale.x < 0) {
            var min = 180 - minimumAngle;
            var max = 180 - maximumAngle;
            return Mathf.Lerp(min, max, normalizedAngle);
        }
        return Mathf.Lerp(minimumAngle, maximumAngle, normalizedAngle);
    }

    private IEnumerator bow(float normalizedAngle, float duration, float delay) {
        yield return new WaitForSeconds(delay);
        var bowHashTable = new Hashtable();
        bowHashTable.Add("from", archer.automaticStickmanStartBowing);
        bowHashTable.Add("to", normalizedAngle);
        bowHashTable.Add("time", duration);
        bowHashTable.Add("easeType", "linear");
        // iTween calls back by method name through the game object, so the "bowingUpdate" and
        // "pullingUpdate" strings must match the method names.
        bowHashTable.Add("onupdate", "bowingUpdate");
        iTween.ValueTo(gameObject, bowHashTable);
    }

    private void bowingUpdate(float value) {
        // The bow tween feeds only the angle argument and passes -1 for pull; pullingUpdate does
        // the reverse.
        archer.archer.bowling(-1, value);
    }

    private IEnumerator pull(float normalizedForce, float duration, float delay) {
        yield return new WaitForSeconds(delay);
        var pulledHashTable = new Hashtable();
        pulledHashTable.Add("from", 0);
        pulledHashTable.Add("to", normalizedForce);
        pulledHashTable.Add("time", duration);
        pulledHashTable.Add("easeType", "linear");
        pulledHashTable.Add("onupdate", "pullingUpdate");
        iTween.ValueTo(gameObject, pulledHashTable);
    }

    private void pullingUpdate(float value) {
        archer.archer.bowling(value, -1);
    }

    private IEnumerator shot(float force, float angle, Transform destination, float randomHit, float delay) {
        yield return new WaitForSeconds(delay);
        // If the destination transform is gone, a NaN pair is passed to the shot.
        var destPos = new Vector2(float.NaN, float.NaN);
        if (destination != null) {
            destPos = getRandomPosition(destination.GetComponent<RectTransform>(), randomHit);
        }
        archer.archer.shot(force, angle, destPos);
    }

    // input: dest = new Vector(x, y)
    //        acceleration = new Vector(x, y) (example: new Vector(1, -1))
    //        ... posX / posY = acceleration.x / acceleration.y
    // output: speed = new Vector(x, y)
    private Vector2 getForceByVector(Vector2 forceVector, Vector2 dest, Vector2 acceleration) {
        float x2 = dest.x;
        float y2 = dest.y;
        float m = forceVector.x / forceVector.y;
        float a = acceleration.x;
        float b = acceleration.y;
        // Sqrt returns NaN when the radicand is negative, and m is infinite when forceVector.y is
        // zero.
        float k = Mathf.Sqrt((-2 * (x2 - y2 * m)) / (b * m - a));
        float forceX = (y2 / k - b * k / 2) * m;
        float forceY = forceX / m;
        return new Vector2(forceX, forceY);
    }

    private GameObject[] getAllChildByName(GameObject[] list, string name, bool allCorrect = true) {
        List<GameObject> returnList = new List<GameObject>();
        foreach (GameObject child in list) {
            // By default names must match exactly; otherwise a case-insensitive substring match is
            // used. Returns an empty array when nothing matches.
            if (allCorrect ? child.name.Equals(name) : child.name.ToLower().Contains(name.ToLower())) {
                returnList.Add(child);
            }
        }
        return returnList.ToArray();
    }
}
