/*
 * Runs the local player's side of an online countdown match: it spawns and respawns the archer,
 * counts kills, reports score and health to serverCommunicate, and makes the enemy AI harder as
 * kills mount. Awake publishes the singleton and resets the static AI tuning. Start hooks up the
 * score bar, the barrier timers, the match-start countdown, the first spawn (deferred to the end
 * of the frame) and a once-per-second connection poll. The playing flag gates scoring and
 * respawns. Disconnected and gameOver both clear it and stop the poll, after which the reconnect
 * popup or the game-over menu takes over.
 */
using static FOnCountdown;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class OnlineCountdownSceneController : MonoBehaviour
{
    /// <summary>
    /// score rises by one per kill and drives the difficulty thresholds; realScore counts a
    /// headshot as 2 and is the value shown and sent to the server.
    /// </summary>
    [NonSerialized]
    public int score;
    [NonSerialized]
    public int realScore;
    ScoreBarInterface scoreBar;

    public Transform barrierPanel;
    public Transform playerPrefab;
    public CountdownScoreViewController scoreView;
    public CountdownController countdownView;

    [NonSerialized]
    public StickmanArcherCharacter player;
    [NonSerialized]
    public int collectedCoin;

    /// <summary>
    /// Set in Awake; _startMatch's callback reaches the countdown view through it.
    /// </summary>
    public static OnlineCountdownSceneController instance;

    [NonSerialized]
    public Transform playingStickman;

    public OnlineCountdownCommunicate serverCommunicate;
    public StartMatchController startMatch;

    public OnlineCountdownInformation information;

    bool saveMeable = true;

    IEnumerator CheckConnectionCoroutine;

    /// <summary>
    /// Built lazily by rewardScorePoints.
    /// </summary>
    int[] _rewardScorePoints;

    /// <summary>
    /// Cleared on death and set on spawn, independently of playing.
    /// </summary>
    [NonSerialized]
    public bool playerAlive;

    [NonSerialized]
    public bool playing = true;

    /// <summary>
    /// The first spawn gets no respawn shield; every later spawn does.
    /// </summary>
    bool firstPlayer = true;

    public OnlineCountdownGameOverController gameOverMenu;

    /// <summary>
    /// Makes gameOver run only once.
    /// </summary>
    bool gameOvered = false;

    /// <summary>
    /// Static, so the finish data is still readable after gameOver stores it.
    /// </summary>
    public static CountdownFinishInformation gameOverInfo;

    private void Awake()
    {
        instance = this;

        information = new OnlineCountdownInformation();
        // addScore lowers these statics as kills mount, so they are reset here and each match
        // starts from the easiest setting.
        AutomaticStickmanController.perfectShotCountMin = 3;
        AutomaticStickmanController.perfectShotCountMax = 6;
        AutomaticStickmanController.shootDelay = 4.5f;
        BackgroundAudioController.i.EnableSound(false);
        ShopArmorList.UpdateWeaponTrial();
    }

    /// <summary>
    /// Clones playerPrefab in place and wires its death and initialization events. The old player
    /// is swapped out only when the new one reports initialized.
    /// </summary>
    void generatePlayer()
    {
        playerAlive = true;
        playing = true;
        
        // The flags are set even on this early return, so a call while the current archer lives
        // revives the state without spawning a second player.
        if (player != null && player.archer != null && player.archer.alive) return;
        Transform playerNew = Instantiate(playerPrefab, playerPrefab.parent, false);
        // Same sibling index as the template, so the clone keeps its draw order.
        playerNew.SetSiblingIndex(playerPrefab.GetSiblingIndex());
        StickmanUpdater newStickmanUpdater = playerNew.GetComponentInChildren<StickmanUpdater>(true);
        // Weapon name and listeners are set before the clone is activated, so they are in place
        // when its components start up.
        newStickmanUpdater.stickmanName = WeaponPref.getCurrentActiveWeapon().resourceName;
        DragConsoleController dragConsoleController = playerNew.GetComponentInChildren<DragConsoleController>(true);
        dragConsoleController.onDie.AddListener(onPlayerDie);

        newStickmanUpdater.onInitialized.AddListener
        (delegate (StickmanUpdater stickmanUpdater)
        {
            if (player != null)
            {
                // The previous player's rig is removed only now, after the new one has
                // initialized. Dead archers left on the StickmanA layer are cleared with it.
                Destroy(player.transform.parent.parent.gameObject);
                StickmanArcherController[] spawnStickmans = FindObjectsOfType<StickmanArcherController>();
                foreach (StickmanArcherController stickman in spawnStickmans)
                {
                    if (!stickman.alive)
                    {
                        if (stickman.gameObject.layer == LayerMask.NameToLayer("StickmanA"))
                        {
                            Destroy(stickman.gameObject);
                        }
                    }
                }
            }
            player = newStickmanUpdater.stickman;
            // Only respawns get the shield and the "Respawn" sound, deferred through
            // UniGOFunc.JumpFrame with 2.
            if (!firstPlayer)
            {
                this.StartCoroutine(UniGOFunc.JumpFrame(delegate
                {
                    newStickmanUpdater.stickman.addShield(true, true, 5);
                    ShieldController shieldController = newStickmanUpdater.stickman.GetComponentInChildren<ShieldController>();
                    if (shieldController != null)
                    {
                        AudioSource audioSource = shieldController.GetComponent<AudioSource>();
                        if (audioSource != null)
                        {
                            audioSource.clip = Resources.Load<AudioClip>("Respawn");
                            audioSource.Play();
                        }
                    }
                }, 2));

            }
            firstPlayer = false;
        }
        );

        playerNew.gameObject.SetActive(true);

        // Points at the newest clone even before it has initialized.
        playingStickman = playerNew;
    }

    /// <summary>
    /// Applies the same shield four times, each after a 0.1 s scaled wait and the end of that
    /// frame.
    /// </summary>
    IEnumerator addShield(StickmanArcherCharacter archer)
    {
        archer.addShield(true,false, 5);
        yield return new WaitForSeconds(0.1f);
        yield return new WaitForEndOfFrame();
        archer.addShield(true, false, 5);
        yield return new WaitForSeconds(0.1f);
        yield return new WaitForEndOfFrame();
        archer.addShield(true, false, 5);
        yield return new WaitForSeconds(0.1f);
        yield return new WaitForEndOfFrame();
        archer.addShield(true, false, 5);
    }

    void Start()
    {
        // The scene must contain a ScoreBarController; otherwise the initValue call fails on a
        // null.
        scoreBar = FindObjectOfType<ScoreBarController>();
        scoreBar.initValue(score);

        playing = true;

        // Rotate fires at 60 s and unrotate at 120 s, both repeating every 120 s. So the barrier
        // is rotated from 60 to 120 s, 180 to 240 s, and so on. Both use scaled time and pause
        // while Time.timeScale is 0.
        InvokeRepeating(nameof(rotateBarrier), 60, 120);
        InvokeRepeating(nameof(unRotateBarrier), 120, 120);
        StartCoroutine(_startMatch());
        //jump frame
        StartCoroutine(UniGOFunc.endFrameCoroutine(delegate
        { generatePlayer(); }));
        // The handle is kept so Disconnected and gameOver can stop this poll.
        CheckConnectionCoroutine = CheckConnection();
        StartCoroutine(CheckConnectionCoroutine);
    }

    IEnumerator _startMatch()
    {
        yield return new WaitForEndOfFrame();
        startMatch.startCount(
            delegate
            {
                // Restores the time scale that Disconnected sets to 0, then starts the countdown
                // offset by the server-reported latency.
                Time.timeScale = 1;
                instance.countdownView.resetTime(OnlineCountdownCommunicate.instance.startInformation.latency);
            }
            );
    }

    public void addScore(StickmanArcherCharacter archer)
    {
        // Kills after the match ends or disconnects are ignored.
        if (!playing) return;

        score++;
        scoreBar.addScore(1, new Vector2(0, 0));
        // Example: a headshot kill adds 1 to score and 2 to realScore; a body kill adds 1 to each.
        realScore += archer.lastHitHeadshot ? 2 : 1;

        scoreView.setPlayerScore(realScore);

        byte headshotState = 0;
        if (archer.lastHitHeadshot)
        {
            headshotState = 1;
        }
        
        serverCommunicate.playerTotalScore(realScore, headshotState);

        if (archer.lastHitHeadshot)
        {
            OnlineCountdownInformation.i.playerHeadshot += 1;
        }
        // Lifetime kill and headshot totals are saved through FOnUserPref, apart from the
        // per-match OnlineCountdownInformation counters.
        FOnUserPref.CountdownScore.setKills(FOnUserPref.CountdownScore.getKills() + 1);
        if (archer.lastHitHeadshot)
        {
            FOnUserPref.CountdownScore.setHeadshots(FOnUserPref.CountdownScore.getHeadshots() + 1);
        }
        OnlineCountdownInformation.i.playerScore = realScore;
        OnlineCountdownInformation.i.playerKill += 1;

        // score grows by exactly one per call and is never reset, so each equality check below
        // fires once per match. At 4 enemies start moving, 7 shows the barrier, 12 moves the
        // player, 20 adds a second spawner, and 50 and 60 boost enemy health.
        if (score == 4)
        {
            AutomaticSpawnController[] spawnControllers = FindObjectsOfType<AutomaticSpawnController>();
            foreach (AutomaticSpawnController controller in spawnControllers)
            {
                controller.isStickmanMove = true;
            }
        }

        if (score == 7)
        {
            barrierPanel.gameObject.SetActive(true);
        }

        if (score == 12)
        {
            StickmanUpdater player = this.player.GetComponentInParent<StickmanUpdater>();
            moveStickarcher(player);

            // The template also gets the movement, so every later respawn clone already carries
            // it.
            StickmanUpdater playerPrefab = this.playerPrefab.GetComponentInChildren<StickmanUpdater>(true);
            moveStickarcher(playerPrefab);
        }

        // From here on the AI's perfect-shot range narrows, from 2–4 down to 1–1 at 20 kills. Its
        // shot delay drops from 4.5 s to 3.5 s at 10 kills and to 3 s at 30.
        if (score == 4)
        {
            AutomaticStickmanController.perfectShotCountMin = 2;
            AutomaticStickmanController.perfectShotCountMax = 4;
        }
        if (score == 10)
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
        if (score == 10)
        {
            AutomaticStickmanController.shootDelay = 3.5f;
        }
        if (score == 30)
        {
            AutomaticStickmanController.shootDelay = 3f;
        }

        if (score == 50)
        {
            stickmanSuperHealth();
        }

        if (score == 60)
        {
            stickmanSuperHealth();
        }

        if (score == 20)
        {
            twoStickman();
        }
    }

    /// <summary>
    /// Index 0 is -1. Index 1 is drawn from 11–29, since the int Range excludes its max. Each later
    /// index i is drawn from [max(first+15, (i-1)*30), i*30). Example: if the first is 20, index 2
    /// falls in 35–59 and index 3 in 60–89, so there is roughly one reward per 30-point band up to
    /// 1499.
    /// </summary>
    int[] rewardScorePoints
    {
        get
        {
            if (_rewardScorePoints == null)
            {
                _rewardScorePoints = new int[51];
                _rewardScorePoints[0] = -1;
                _rewardScorePoints[1] = UnityEngine.Random.Range(11,30);
                for(int i = 2; i < _rewardScorePoints.Length; i++)
                {
                    _rewardScorePoints[i] = UnityEngine.Random.Range(Mathf.Max(_rewardScorePoints[1] + 15, (i-1) * 30), i * 30);
                }
            }
            return _rewardScorePoints;
        }
    }

    /// <summary>
    /// A linear search over the 51 precomputed points; the table is built on the first call.
    /// </summary>
    public bool hasReward(int score)
    {
        return rewardScorePoints.Contains(score);
    }

    public int getCurrentPlayingScore()
    {
        return score;
    }

    /// <summary>
    /// Makes the archer ping-pong toward a sibling "StickmanMovePoint", which must exist. The point
    /// takes the archer's x, so the motion is only along y and z. The movement stops when that
    /// archer dies.
    /// </summary>
    void moveStickarcher(StickmanUpdater player)
    {
        MovableObject movePlayer = player.gameObject.AddComponent<MovableObject>();
        movePlayer.speed = 120;
        movePlayer.loopType = iTween.LoopType.pingPong;
        Transform movePoint = player.transform.parent.Find("StickmanMovePoint");
        movePoint.position = new Vector3(player.transform.position.x, movePoint.position.y, movePoint.position.z);
        movePlayer.points = movePoint;
        player.onDie.AddListener(
            delegate
            {
                movePlayer.stopMove();
            }
            );
    }

    public void playerHealthChange(float currentHealth, float maximumHealth, StickmanArcherCharacter.HealthChangeType healthChangeType)
    {
        // damage, headshot, boom and buffHealth map to codes 0–3; any other type sends 0.
        byte changeType = 0;
        switch (healthChangeType)
        {
            case StickmanArcherCharacter.HealthChangeType.damage:
                changeType = 0;
                break;
            case StickmanArcherCharacter.HealthChangeType.headshot:
                changeType = 1;
                break;
            case StickmanArcherCharacter.HealthChangeType.boom:
                changeType = 2;
                break;
            case StickmanArcherCharacter.HealthChangeType.buffHealth:
                changeType = 3;
                break;
        }
        // Health is sent as a fraction; for example, 30 of 120 sends 0.25.
        serverCommunicate.playerHealth((currentHealth / maximumHealth), changeType);
    }

    /// <summary>
    /// Marks the player dead before the playing check, so a death after the match ends still clears
    /// playerAlive but spawns nothing; nor does a respawn that falls due after the match ends.
    /// </summary>
    public void onPlayerDie()
    {
        playerAlive = false;

        if (!playing) return;

        StartCoroutine(
            delayCoroutine(
                delegate { if (playing) generatePlayer(); },
                2f
                ));
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so the respawn stalls while Time.timeScale is 0.
    /// </summary>
    IEnumerator delayCoroutine(Action action, float delay)
    {
        yield return new WaitForSeconds(delay);
        action.Invoke();
    }

    public void rotateBarrier()
    {
        barrierPanel.GetComponent<Animator>().SetBool("Rotate", true);
    }
    public void unRotateBarrier()
    {
        barrierPanel.GetComponent<Animator>().SetBool("Rotate", false);
    }

    public void toStartMenu()
    {
        SceneManager.startMenu();
    }

    public void resetGame()
    {
        SceneManager.resetCurrentScene();
    }

    IEnumerator CheckConnection()
    {
        while (true)
        {
            yield return new WaitForSecondsRealtime(1);
            if (!OnlineCommunicateLoginController.IsConnecting())
            {
                Disconnected();
                break;
            }
        }
    }

    /// <summary>
    /// Runs once, guarded by playing. It refunds half the bet rounded up: a bet of 25 returns 13.
    /// Zeroing betCoin makes any later rewardCoin or refundCoin pay nothing. Freezing time halts
    /// the scaled timers, and the real-time poll is stopped by hand.
    /// </summary>
    public void Disconnected()
    {
        if (!playing) return;

        playing = false;

        GamePref.addCoin(Mathf.CeilToInt(OnlineLoadingCommunicate.betCoin / 2f));
        OnlineLoadingCommunicate.betCoin = 0;
        serverCommunicate.playerExit();
        Destroy(serverCommunicate);
        Time.timeScale = 0;
        OnlineGameplayReconnectController.ShowPopup();
        StopCoroutine(CheckConnectionCoroutine);
    }

    /// <summary>
    /// The finish info is stored statically before the menu is shown, so the menu can read it when
    /// it activates.
    /// </summary>
    public void gameOver(CountdownFinishInformation info)
    {
        if (gameOvered) return;
        gameOvered = true;
        playing = false;
        StopCoroutine(CheckConnectionCoroutine);

        gameOverInfo = info;

        showGameOverMenu();
    }

    IEnumerator showGameOverMenu(float delay)
    {
        yield return new WaitForSeconds(delay);
        showGameOverMenu();
    }

    void showGameOverMenu()
    {
        gameOverMenu.gameObject.SetActive(true);
    }

    /// <summary>
    /// Returns the first canvas whose transform has a child at this path, or null. The order of the
    /// canvases is not defined.
    /// </summary>
    public Transform find(string name)
    {
        Canvas[] canvasList = FindObjectsOfType<Canvas>();
        foreach(Canvas canvas in canvasList)
        {
            Transform result = canvas.transform.Find(name);
            if (result != null)
            {
                return result;
            }
        }
        return null;
    }

    /// <summary>
    /// Stops at the first spawner that reports success, so each call boosts at most one.
    /// </summary>
    void stickmanSuperHealth()
    {
        foreach (AutomaticSpawnController spawnController in FindObjectsOfType<AutomaticSpawnController>())
        {
            if (spawnController.superHealth())
            {
                return;
            }
        }
    }

    bool usedTwoStickman = false;

    /// <summary>
    /// Requires a "TwoAutomaticStickman" object with at least two child layout markers. It clones
    /// the first spawner found, duplicates the clone, and lays out clone 1 at marker 2 and clone 2
    /// at marker 1. Then it deletes the markers and the original spawner component. The original's
    /// GameObject goes after 10 s.
    /// </summary>
    void twoStickman()
    {
        if (usedTwoStickman) return;
        usedTwoStickman = true;

        GameObject spawnControllerObject = GameObject.Find("TwoAutomaticStickman");
        if (spawnControllerObject == null) return;
        Transform spawnControllerSpawn = spawnControllerObject.transform;

        AutomaticSpawnController spawner = FindObjectOfType<AutomaticSpawnController>();

        AutomaticSpawnController spawnerC1 = cloneSpawner(spawner);
        spawnerC1.transform.SetParent(spawnControllerSpawn);

        Transform spawnerC2 = GameObject.Instantiate(spawnerC1.transform, spawnerC1.transform.parent, false);

        AutomaticSpawnController spawnerCC2 = spawnerC2.GetComponent<AutomaticSpawnController>();

        RectTransform distance1 = spawnControllerSpawn.GetChild(0).GetComponent<RectTransform>();
        RectTransform distance2 = spawnControllerSpawn.GetChild(1).GetComponent<RectTransform>();

        updateSameSize(distance2, spawnerC1.transform);
        updateSameSize(distance1, spawnerCC2.transform);

        // After the rename, GameObject.Find no longer matches this name.
        spawnControllerSpawn.name += "[Updated]";
        Destroy(spawner.gameObject, 10);
        Destroy(spawner);
        Destroy(distance1.gameObject);
        Destroy(distance2.gameObject);
    }

    /// <summary>
    /// The spawner must have at least two children. Their names are restored, since Instantiate
    /// appends "(Clone)".
    /// </summary>
    AutomaticSpawnController cloneSpawner(AutomaticSpawnController spawner)
    {
        GameObject newObject = new GameObject();
        newObject.name = spawner.name;
        newObject.AddComponent<RectTransform>();
        Transform distanceNew1 = Instantiate(spawner.transform.GetChild(0), newObject.transform, false);
        Transform distanceNew2 = Instantiate(spawner.transform.GetChild(1), newObject.transform, false);
        distanceNew1.name = spawner.transform.GetChild(0).name;
        distanceNew2.name = spawner.transform.GetChild(1).name;
        return UniGOFunc.CopyComponent(spawner, newObject);
    }

    static void updateSameSize(Transform original, Transform newTransform)
    {
        RectTransform rectOriginal = original.GetComponent<RectTransform>();
        RectTransform rectNew = newTransform.GetComponent<RectTransform>();

        // Layout is copied only when the original has a RectTransform; the new transform is
        // assumed to have one.
        if (rectOriginal != null)
        {
            rectNew.offsetMax = rectOriginal.offsetMax;
            rectNew.offsetMin = rectOriginal.offsetMin;
            rectNew.anchorMin = rectOriginal.anchorMin;
            rectNew.anchorMax = rectOriginal.anchorMax;
        }

        newTransform.position = original.position;
        newTransform.localRotation = original.localRotation;
        newTransform.localScale = original.localScale;
    }

    public void shareButton()
    {
        GlobalFunction.onePlayerShareScore();
    }

    public void backButton()
    {
        // Tells the server the player left before leaving the scene.
        OnlineCountdownCommunicate.instance.playerExit();
        OnlineSceneManager.loadSelectMode();
    }
}
