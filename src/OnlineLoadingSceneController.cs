/*
 * Runs a local practice round against automatic archers while a match search is in progress. The
 * player's archer is cloned from a hidden template and respawned two seconds after each death,
 * with a shield on every respawn. Score changes at exact values tighten static AI settings shared
 * with AutomaticStickmanController, start archers moving, boost a spawner's health, and split the
 * enemy spawner in two. Awake publishes the static instance and playing flag. Leaving through
 * backButton, or pausing the app, cancels the search once and loads the mode-select scene.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using Random = UnityEngine.Random;

public class OnlineLoadingSceneController : MonoBehaviour
{
    int score;
    int bestscore;
    public Transform playerPrefab;
    [System.NonSerialized]
    public StickmanArcherCharacter player;
    public static bool playing;
    [System.NonSerialized]
    public int collectedCoin;
    public static OnlineLoadingSceneController instance;
    [System.NonSerialized]
    public Transform playingStickman;

    /// <summary>
    /// Filled lazily by rewardScorePoints on first use and kept for the life of this component.
    /// </summary>
    private int[] _rewardScorePoints;

    [System.NonSerialized]
    public bool playerAlive;
    /// <summary>
    /// Makes twoStickman a one-shot per scene.
    /// </summary>
    bool usedTwoStickman;
    bool saveMeable = true;

    private void Awake()
    {
        instance = this;
        playing = true;
        bestscore = GamePref.getScore();

        // These are statics shared across scenes, and addScore lowers them as the score climbs;
        // resetting them in Awake stops one round's difficulty from carrying into the next.
        AutomaticStickmanController.perfectShotCountMin = 3;
        AutomaticStickmanController.perfectShotCountMax = 6;
        AutomaticStickmanController.shootDelay = 4.5f;
    }

    private void Start()
    {
        // The first spawn is deferred through UniGOFunc.endFrameCoroutine instead of running
        // directly in Start.
        StartCoroutine(UniGOFunc.endFrameCoroutine(() =>
        {
            generatePlayer();
        }));
    }

    /// <summary>
    /// True only until the first spawned archer initializes; later spawns count as respawns and get
    /// a shield.
    /// </summary>
    bool firstPlayer = true;
    void generatePlayer()
    {
        // playerAlive is raised even when the early return below skips spawning.
        playerAlive = true;
        // A living current archer means there is nothing to spawn.
        if (player != null && player.archer != null && player.archer.alive)
        {
            return;
        }
        // The clone goes under the template's parent at the template's sibling index, so it draws
        // in the same place in the hierarchy.
        Transform playerObject = Instantiate(playerPrefab, playerPrefab.parent, false);
        playerObject.SetSiblingIndex(playerPrefab.GetSiblingIndex());
        StickmanUpdater newStickmanUpdater = playerObject.GetComponentInChildren<StickmanUpdater>(true);
        newStickmanUpdater.stickmanName = WeaponPref.getCurrentActiveWeapon().resourceName;
        // Wires this clone's death to onPlayerDie, which forms the respawn loop.
        playerObject.GetComponentInChildren<DragConsoleController>(true).onDie.AddListener(onPlayerDie);
        // The old archer is only removed once the new one reports it is initialized, so the two
        // overlap briefly rather than leaving a gap.
        newStickmanUpdater.onInitialized.AddListener((stickmanUpdater) =>
        {
            if(player != null)
            {
                // The archer component sits two levels below the cloned root, so this destroys the
                // whole previous clone.
                Destroy(player.transform.parent.parent.gameObject);
                foreach (StickmanArcherController stickman in FindObjectsOfType<StickmanArcherController>())
                {
                    // Only dead archers on the StickmanA layer are cleared; living ones and other
                    // layers stay.
                    if (!stickman.alive && stickman.gameObject.layer == LayerMask.NameToLayer("StickmanA"))
                    {
                        Destroy(stickman.gameObject);
                    }
                }
            }
            player = newStickmanUpdater.stickman;
            if (!firstPlayer)
            {
                StartCoroutine(UniGOFunc.JumpFrame(() =>
                {
                    // A respawn gets a five-unit shield plus a "Respawn" sound on the shield's
                    // AudioSource if both exist, applied through UniGOFunc.JumpFrame with 2.
                    newStickmanUpdater.stickman.addShield(true, true, 5);
                    ShieldController shield = newStickmanUpdater.stickman.GetComponentInChildren<ShieldController>();
                    if (shield != null)
                    {
                        AudioSource audio = shield.GetComponent<AudioSource>();
                        if (audio != null)
                        {
                            audio.clip = Resources.Load<AudioClip>("Respawn");
                            audio.Play();
                        }
                    }
                }, 2));
            }
            firstPlayer = false;
        });
        playerObject.gameObject.SetActive(true);
        playingStickman = playerObject;
    }

    public void playerArrowHit(float force, ArrowController arrow, Collision2D collision)
    {
        // Calls arriving after this object is deactivated are ignored.
        if (gameObject == null || !gameObject.activeInHierarchy)
        {
            return;
        }
        if (collision.collider.GetComponentInParent<StickmanArcherCharacter>() != null)
        {
            playing = true;
        }
        
    }

    IEnumerator addShield(StickmanArcherCharacter archer)
    {
        archer.addShield(true, false, 5);
        yield return new WaitForSeconds(.1f);
        yield return new WaitForEndOfFrame();
        archer.addShield(true, false, 5);
        yield return new WaitForSeconds(.1f);
        yield return new WaitForEndOfFrame();
        archer.addShield(true, false, 5);
        yield return new WaitForSeconds(.1f);
        yield return new WaitForEndOfFrame();
        archer.addShield(true, false, 5);
    }

    public void addScore(int add)
    {
        // Scores added while playing is false are dropped.
        if (!playing)
        {
            return;
        }
        score += add;
        // Every threshold below is an exact equality, so a step only applies when the score lands
        // on it; going from 9 to 11 in one call skips the score-10 changes.
        if(score == 4)
        {
            foreach(var x in FindObjectsOfType<AutomaticSpawnController>())
            {
                x.isStickmanMove = true;
            }
        }
        if(score == 12)
        {
            // Movement is added both to the live archer and to the template, so archers cloned
            // from the template after this point carry the component.
            moveStickarcher(player.GetComponentInParent<StickmanUpdater>());
            moveStickarcher(playerPrefab.GetComponentInChildren<StickmanUpdater>(true));
        }

        // Perfect-shot bounds narrow over the run: 3–6 at start, 2–4 at 4, 1–3 at 10, 1–2 at 15
        // and 1–1 at 20.
        if(score == 4)
        {
            AutomaticStickmanController.perfectShotCountMin = 2;
            AutomaticStickmanController.perfectShotCountMax = 4;
        }
        if(score == 10)
        {
            AutomaticStickmanController.perfectShotCountMin = 1;
            AutomaticStickmanController.perfectShotCountMax = 3;
        }
        if (score == 15)
        {
            AutomaticStickmanController.perfectShotCountMin = 1;
            AutomaticStickmanController.perfectShotCountMax = 2;
        }
        if (score == 20)
        {
            AutomaticStickmanController.perfectShotCountMin = 1;
            AutomaticStickmanController.perfectShotCountMax = 1;
        }

        // Shoot delay drops from 4.5 to 3.5 at 10 and to 3.0 at 30.
        if (score == 10)
        {
            AutomaticStickmanController.shootDelay = 3.5f;
        }
        if (score == 30)
        {
            AutomaticStickmanController.shootDelay = 3.0f;
        }

        if (score == 50)
        {
            stickmanSuperHealth();
        }
        if (score == 60)
        {
            stickmanSuperHealth();
        }

        // At 20 the same call also pins perfect shots to 1–1 above.
        if (score == 20)
        {
            twoStickman();
        }
    }

    private int[] rewardScorePoints
    {
        get
        {
            if (_rewardScorePoints == null)
            {
                // Index 0 holds -1 so it can never match a real score; indices 1 to 50 hold one
                // reward point each.
                _rewardScorePoints = new int[50 + 1];
                _rewardScorePoints[0] = -1;
                // The first reward lands on a random score from 11 to 29, since the integer upper
                // bound is excluded.
                _rewardScorePoints[1] = Random.Range(11, 30);
                for (int i = 2; i < _rewardScorePoints.Length; ++i)
                {
                    // Each later point falls in its own 30-wide band and at least 15 past the
                    // first: with the first at 20, index 2 draws from 35–59 and index 3 from
                    // 60–89, so the values strictly increase up to about 1499.
                    _rewardScorePoints[i] = Random.Range(Mathf.Max(_rewardScorePoints[1] + 15, (i - 1) * 30), i * 30);
                }
            }
            return _rewardScorePoints;
        }
    }

    public bool hasReward(int score)
    {
        // A linear search over the 51 generated points.
        return rewardScorePoints.Contains(score);
    }

    public int getCurrentPlayingScore()
    {
        return score;
    }

    void moveStickarcher(StickmanUpdater player)
    {
        MovableObject stickmanMove = player.gameObject.AddComponent<MovableObject>();
        stickmanMove.speed = 120f;
        stickmanMove.loopType = iTween.LoopType.pingPong;
        // Needs a child named "StickmanMovePoint" under the archer's parent; it is moved to the
        // archer's x so the ping-pong path starts where the archer stands.
        Transform points = player.transform.parent.Find("StickmanMovePoint");
        points.position = new Vector3(player.transform.position.x, points.position.y, points.position.z);
        stickmanMove.points = points;

        // Movement stops when that archer dies.
        player.onDie.AddListener(() =>
        {
            stickmanMove.stopMove();
        });
    }

    public void onPlayerDie()
    {
        playerAlive = false;
        // Respawns after 2 scaled seconds; generatePlayer does nothing if a live archer exists by
        // then.
        StartCoroutine(delayCoroutine(() =>
        {
            generatePlayer();
        },2));
    }

    IEnumerator delayCoroutine(System.Action action, float delay)
    {
        yield return new WaitForSeconds(delay);
        action();
    }

    public void toStartMenu()
    {
        SceneManager.startMenu();
    }

    public void resetGame()
    {
        SceneManager.resetCurrentScene();
    }

    public Transform find(string name)
    {
        // The name is a path relative to each canvas root, and the first canvas with a match wins.
        foreach (var canvas in FindObjectsOfType<Canvas>())
        {
            Transform transform = canvas.transform.Find(name);
            if(transform != null)
            {
                return transform;
            }
        }
        return null;
    }

    void stickmanSuperHealth()
    {
        foreach (var x in FindObjectsOfType<AutomaticSpawnController>())
        {
            // Stops after the first spawner whose superHealth returns true, so at most one spawner
            // is boosted per call.
            if (x.superHealth())
            {
                break;
            }
        }
    }

    void twoStickman()
    {
        if (usedTwoStickman)
        {
            return;
        }
        // The guard is set before the lookup, so even a missing container uses up the one attempt.
        usedTwoStickman = true;
        GameObject parentObject = GameObject.Find("TwoAutomaticStickman");
        if (parentObject == null)
        {
            return;
        }
        Transform parent = parentObject.transform;
        AutomaticSpawnController spawner1 = FindObjectOfType<AutomaticSpawnController>();
        // The clone is moved under the "TwoAutomaticStickman" container and then duplicated,
        // giving two spawners there.
        AutomaticSpawnController spawner2 = cloneSpawner(spawner1);

        spawner2.transform.SetParent(parent);
        AutomaticSpawnController spawner3 = Instantiate(spawner2.transform, spawner2.transform.parent, false).GetComponent<AutomaticSpawnController>();

        // The container's first two children act as layout placeholders; each new spawner copies
        // one placeholder's rect and transform, and then the placeholders are destroyed.
        RectTransform playerTransform = parent.GetChild(0).GetComponent<RectTransform>();
        RectTransform competitorTransform = parent.GetChild(1).GetComponent<RectTransform>();
        updateSameSize(competitorTransform, spawner2.transform);
        updateSameSize(playerTransform, spawner3.transform);
        // The "[Updated]" suffix means a later GameObject.Find for "TwoAutomaticStickman" no
        // longer finds this container.
        parent.name += "[Updated]";
        // The old spawner component is removed at once, but its object and archers stay for 10
        // seconds before being destroyed.
        Destroy(spawner1.gameObject, 10f);
        Destroy(spawner1);
        Destroy(playerTransform.gameObject);
        Destroy(competitorTransform.gameObject);
    }

    AutomaticSpawnController cloneSpawner(AutomaticSpawnController spawner)
    {
        GameObject obj = new GameObject();
        obj.name = spawner.name;
        obj.AddComponent<RectTransform>();
        // The source spawner must have at least two children; the copies are renamed afterwards
        // because Instantiate appends "(Clone)" to names.
        Transform stickman1 = Instantiate(spawner.transform.GetChild(0), obj.transform, false);
        Transform stickman2 = Instantiate(spawner.transform.GetChild(1), obj.transform, false);
        stickman1.name = spawner.transform.GetChild(0).name;
        stickman2.name = spawner.transform.GetChild(1).name;
        // The component itself is copied onto the new object through UniGOFunc.CopyComponent, and
        // that copy is returned.
        return UniGOFunc.CopyComponent(spawner, obj);
    }

    static void updateSameSize(Transform original, Transform newTransform)
    {
        RectTransform rectOriginal = original.GetComponent<RectTransform>();
        RectTransform rectNew = newTransform.GetComponent<RectTransform>();
        // Anchors and offsets are copied only when the original is a RectTransform; the new
        // transform is assumed to have one.
        if(rectOriginal != null)
        {
            rectNew.offsetMax = rectOriginal.offsetMax;
            rectNew.offsetMin = rectOriginal.offsetMin;
            rectNew.anchorMin = rectOriginal.anchorMin;
            rectNew.anchorMax = rectOriginal.anchorMax;
        }
        // Position is copied in world space, while rotation and scale are copied as local values.
        newTransform.position = original.position;
        newTransform.localRotation = original.localRotation;
        newTransform.localScale = original.localScale;
    }

    public void shareButton()
    {
        GlobalFunction.onePlayerShareScore();
    }
    bool leaved;
    public void backButton()
    {
        // Makes leaving run once, even if a pause and a button press both arrive.
        if (leaved)
        {
            return;
        }
        leaved = true;
        FindObjectOfType<OnlineLoadingCommunicate>().cancelFind();
        OnlineSceneManager.loadSelectMode();
    }
    public void serverDisconnected()
    {
        FindObjectOfType<OnlineLoadingCommunicate>().cancelFind();
    }
    private void OnApplicationPause(bool pause)
    {
        // Going to the background counts as leaving, so the search is cancelled.
        if(pause)
        {
            backButton();
        }
    }
}
