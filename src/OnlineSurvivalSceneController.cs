/*
 * Runs one online survival match. Awake resets the static aim settings for automatic enemies.
 * Start begins the countdown, spawns the player and starts polling the connection once per
 * real-time second. Each kill goes through addScore, which reports the score to the server, saves
 * the kill stats and raises the difficulty at fixed kill counts. The match ends through
 * onPlayerDie, Disconnected or gameOver. Each of these clears the shared playing flag and stops
 * the stored connection coroutine, and addScore and Disconnected do nothing once playing is false.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class OnlineSurvivalSceneController : MonoBehaviour {
	[NonSerialized]
	public bool playing = true;
	[NonSerialized]
	int score;
	[NonSerialized]
	int realScore;
	ScoreBarInterface scoreBar;

	public Transform barrierPanel;

	public Transform playerPrefab;
	public CountdownScoreViewController scoreView;
	public LoadingController playerLoading;
	public CountupController countupView;
	[NonSerialized]
	public StickmanArcherCharacter player;
	[NonSerialized]
	public int collectedCoin = 0;
	private bool firstPlayer = true;

	/// <summary>
	/// Set in Awake to the most recently awoken controller. The countdown callback in _startMatch
	/// reaches countupView through it.
	/// </summary>
	public static OnlineSurvivalSceneController instance;

	/// <summary>
	/// These aim settings are static fields that addScore tightens during play, so they are put
	/// back to their opening values (3 to 6 perfect shots, 4.5 s delay) on each scene load.
	/// </summary>
	private void Awake () {
		instance = this;
		information = new OnlineSurvivalInfomation();
		AutomaticStickmanController.perfectShotCountMin = 3;
		AutomaticStickmanController.perfectShotCountMax = 6;
		AutomaticStickmanController.shootDelay = 4.5f;
		BackgroundAudioController.i.EnableSound(false);
		ShopArmorList.UpdateWeaponTrial();
	}

	[NonSerialized]
	public Transform playingStickman;
	/// <summary>
	/// Sets the alive and playing flags first, then returns early while the current archer still
	/// lives. Otherwise it clones the hidden player prefab at the prefab's own sibling index, picks
	/// the stickman from the active weapon's resource name, routes its death to onPlayerDie and
	/// activates it.
	/// </summary>
	void generatePlayer () {
		playerAlive = true;
		playing = true;
		if(this.player != null && this.player.archer != null && this.player.archer.alive) {
			return;
		}
		Transform playerNew = Instantiate(playerPrefab, playerPrefab.parent, false);
		playerNew.SetSiblingIndex(playerPrefab.GetSiblingIndex());
		StickmanUpdater sUpdate = playerNew.GetComponentInChildren<StickmanUpdater> (true);
		sUpdate.stickmanName = WeaponPref.getCurrentActiveWeapon ().resourceName;
		playerNew.GetComponentInChildren<DragConsoleController> (true).onDie.AddListener (onPlayerDie);
		// Runs when the new stickman has been built. It destroys the previous player's root, two
		// parents up, and every dead archer on the StickmanA layer. Then it adopts the new
		// stickman and, through UniGOFunc.JumpFrame with an argument of 2, gives it a 5-second
		// shield and plays the Respawn clip on the shield's audio source if one exists.
		sUpdate.onInitialized.AddListener((StickmanUpdater stickmanUpdater) => {
			if(player!=null) {
				GameObject.Destroy(player.transform.parent.parent.gameObject);
				foreach(var stickmanArcher in GameObject.FindObjectsOfType<StickmanArcherController>()) {
					if(!stickmanArcher.alive&&stickmanArcher.gameObject.layer==LayerMask.NameToLayer("StickmanA")) {
						Destroy(stickmanArcher.gameObject);
					}
				}
			}
			this.player = sUpdate.stickman;
			StartCoroutine(UniGOFunc.JumpFrame(() => {
				sUpdate.stickman.addShield(true, true, 5f);
				ShieldController shield = sUpdate.stickman.GetComponentInChildren<ShieldController>();
				if(shield!=null) {
					AudioSource audio = shield.GetComponent<AudioSource>();
					if(audio!=null) {
						audio.clip = Resources.Load<AudioClip>("Respawn");
						audio.Play();
					}
				}
			},2));
			firstPlayer = false;
		});
		playerNew.gameObject.SetActive (true);
		playingStickman = playerNew;
	}
	IEnumerator addShield(StickmanArcherCharacter archer) {
		archer.addShield(true, false, 5f);
		yield return new WaitForSeconds(.1f);
		yield return new WaitForEndOfFrame();
		archer.addShield(true, false, 5f);
		yield return new WaitForSeconds(.1f);
		yield return new WaitForEndOfFrame();
		archer.addShield(true, false, 5f);
		yield return new WaitForSeconds(.1f);
		yield return new WaitForEndOfFrame();
		archer.addShield(true, false, 5f);
	}
	// Use this for initialization
	void Start () {
		// scoreBar is found here and is used by every later addScore call.
		scoreBar = FindObjectOfType<ScoreBarController>();
		scoreBar.initValue(score);
		playing = true;
		// The barrier animation alternates each minute. It rotates at 60 s, 180 s, 300 s and so
		// on, and stops rotating at 120 s, 240 s and so on.
		InvokeRepeating("rotateBarrier", 60, 120);
		InvokeRepeating("unRotateBarrier", 120, 120);

		StartCoroutine (_startMatch ());
		StartCoroutine(UniGOFunc.endFrameCoroutine(() => {
			generatePlayer ();
		}));
		// The enumerator is kept so that onPlayerDie, Disconnected and gameOver can stop this
		// running instance.
		CheckConnectionCoroutine = CheckConnection();
		StartCoroutine(CheckConnectionCoroutine);
	}

	/// <summary>
	/// Waits for one end of frame, then starts the match countdown. When the countdown finishes,
	/// time scale returns to 1 and the count-up clock is reset with the latency from the server's
	/// start information.
	/// </summary>
	IEnumerator _startMatch () {
		yield return new WaitForEndOfFrame ();
		startMatch.startCount (() => {
			Debug.Log("Finish Count");
			Time.timeScale = 1;
			instance.countupView.resetTime(OnlineSurvivalCommunicate.instance.startInformation.latency);
		});
	}
	
	public OnlineSurvivalCommunicate serverCommunicate;
	public StartMatchController startMatch;

	/// <summary>
	/// Counts one kill while playing. The archer's lastHitHeadshot flag decides the points (2 or 1)
	/// and the byte code sent with the total (1 for a headshot, 0 otherwise).
	/// </summary>
	public void addScore (StickmanArcherCharacter archer) {
		if (!playing)
			return;
		score++;
		scoreBar.addScore (+1, new Vector2 (0, 0));
		realScore+=(archer.lastHitHeadshot?2:1);
		scoreView.setPlayerScore(realScore);
		byte byteType = 0;
		if (archer.lastHitHeadshot) { byteType = 1; }
		serverCommunicate.playerTotalScore(realScore, byteType);

		// Lifetime kills and headshots are saved to prefs, and playerLoading's count restarts on
		// each kill.
		FOnUserPref.SurvivalScore.setKills(FOnUserPref.SurvivalScore.getKills() + 1);
		playerLoading.ResetCount ();
		if (archer.lastHitHeadshot) {
			FOnUserPref.SurvivalScore.setHeadshots(FOnUserPref.SurvivalScore.getHeadshots() + 1);
		}

		// The per-match stats in OnlineSurvivalInfomation mirror the same totals.
		if (archer.lastHitHeadshot) { OnlineSurvivalInfomation.i.playerHeadshot++; }
		OnlineSurvivalInfomation.i.playerScore = realScore;
		OnlineSurvivalInfomation.i.playerKill++;

		// Each step tests for an exact kill count, so it fires once as score rises by one. At 4
		// kills, spawners start moving and perfect shots drop to 2 to 4. At 7 the barrier appears.
		// At 10 it is 1 to 3 shots with a 3.5 s delay. At 12 the player sways. At 15 it is 1 to 2
		// shots, and at 20 exactly 1 shot plus a second spawner. At 30 the delay is 3 s. At 50 and
		// 60 a super-health enemy is requested.
		if(score==4) {
			foreach(var a in GameObject.FindObjectsOfType<AutomaticSpawnController>()) {
				a.isStickmanMove = true;
			}
		}
		if(score==7) {
			barrierPanel.gameObject.SetActive(true);
		}
		if(score==12) {
			// The hidden prefab also gets the MovableObject, and Instantiate copies components, so
			// a later respawned clone also carries it.
			moveStickarcher(this.player.GetComponentInParent<StickmanUpdater>());
			moveStickarcher(playerPrefab.GetComponentInChildren<StickmanUpdater>(true));
		}

		if(score==4) {
			AutomaticStickmanController.perfectShotCountMin = 2;
			AutomaticStickmanController.perfectShotCountMax = 4;
		}
		if(score==10) {
			AutomaticStickmanController.perfectShotCountMin = 1;
			AutomaticStickmanController.perfectShotCountMax = 3;
		}
		if(score==15) {
			AutomaticStickmanController.perfectShotCountMin = 1;
			AutomaticStickmanController.perfectShotCountMax = 2;
		}
		if(score==20) {
			AutomaticStickmanController.perfectShotCountMin = 1;
			AutomaticStickmanController.perfectShotCountMax = 1;
		}

		if(score==10) {
			AutomaticStickmanController.shootDelay = 3.5f;
		}
		if(score==30) {
			AutomaticStickmanController.shootDelay = 3f;
		}

		if(score==50) {
			stickmanSuperHealth();
		}
		if(score==60) {
			stickmanSuperHealth();
		}

		if(score==20) {
			twoStickman();
		}
	}
	[NonSerialized]
	public bool playerAlive;
	[NonSerialized]
	int[] _rewardScorePoints = null;
	/// <summary>
	/// Built once per controller, on first use. Index 0 is -1 so it never matches a score. Index 1
	/// is random in 11 to 29. Each later index i is random from max(index1 + 15, (i - 1) * 30) up
	/// to, but not including, i * 30. With index 1 at 20, index 2 falls in 35 to 59 and index 3 in
	/// 60 to 89.
	/// </summary>
	private int[] rewardScorePoints {
		get {
			if(_rewardScorePoints==null) {
				_rewardScorePoints = new int[51];
				_rewardScorePoints[0] = -1;
				_rewardScorePoints[1] = UnityEngine.Random.Range(11, 30);
				for(int i=2;i<_rewardScorePoints.Length;i++) {
					_rewardScorePoints[i] = UnityEngine.Random.Range(Mathf.Max(_rewardScorePoints[1]+15, (i-1)*30), i*30);
				}
			}
			return _rewardScorePoints;
		}
	}
	/// <summary>
	/// True when score equals any entry. Because the table is fixed after its first build, the
	/// reward points stay the same for the whole match.
	/// </summary>
	public bool hasReward(int score) {
		return rewardScorePoints.Contains(score);
	}
	public int getCurrentPlayingScore() {
		return score;
	}

	/// <summary>
	/// Adds a ping-pong MovableObject at speed 120 that uses the sibling StickmanMovePoint as its
	/// points. The point is first moved to the stickman's x, so only y and z differ. Movement stops
	/// when the stickman dies.
	/// </summary>
	void moveStickarcher(StickmanUpdater player) {
		var stickmanMove = player.gameObject.AddComponent<MovableObject>();
		stickmanMove.speed = 120;
		stickmanMove.loopType  = iTween.LoopType.pingPong;
		Transform target = player.transform.parent.Find ("StickmanMovePoint");
		target.position = new Vector3 (player.transform.position.x, target.position.y, target.position.z);
		stickmanMove.points = target;
		player.onDie.AddListener(() => {
			stickmanMove.stopMove();
		});
	}
	public OnlineSurvivalGameOverController gameOverMenu;

	/// <summary>
	/// Maps the change type to a byte (damage 0, headshot 1, boom 2, buffHealth 3). Any other type
	/// sends 0. Health is sent as a fraction: 30 of 120 sends 0.25.
	/// </summary>
	public void playerHealthChange(float currentHealth, float maximumHealth, StickmanArcherCharacter.HealthChangeType healthChangeType) {
		byte byteType = 0;
		switch(healthChangeType) {
			case StickmanArcherCharacter.HealthChangeType.damage:   byteType=0;break;
			case StickmanArcherCharacter.HealthChangeType.headshot: byteType=1;break;
			case StickmanArcherCharacter.HealthChangeType.boom:     byteType=2;break;
			case StickmanArcherCharacter.HealthChangeType.buffHealth:byteType=3;break;
		}
		serverCommunicate.playerHealth(currentHealth/maximumHealth, byteType);
	}
	
	/// <summary>
	/// playerAlive is cleared even after the match has ended. The rest runs only while playing.
	/// </summary>
	public void onPlayerDie () {
		playerAlive = false;
		if(!playing)
			return;
		playing = false;
		StopCoroutine(CheckConnectionCoroutine);
	}
	IEnumerator delayCoroutine(Action action, float delay) {
		yield return new WaitForSeconds(delay);
		action();
	}

	public void rotateBarrier() {
		barrierPanel.GetComponent<Animator> ().SetBool ("Rotate", true);
	}
	public void unRotateBarrier() {
		barrierPanel.GetComponent<Animator> ().SetBool ("Rotate", false);
	}
	
	public void toStartMenu() {
		SceneManager.startMenu();
	}

	public void resetGame() {
		SceneManager.resetCurrentScene();
	}

	private IEnumerator CheckConnectionCoroutine;
	/// <summary>
	/// Uses real-time waits, so polling continues while timeScale is 0. On the first failed check
	/// it calls Disconnected and ends.
	/// </summary>
	private IEnumerator CheckConnection()
	{
		while(true)
		{
			yield return new WaitForSecondsRealtime(1f);
			if(!OnlineCommunicateLoginController.IsConnecting())
			{
				Disconnected();
				break;
			}
		}
	}

	/// <summary>
	/// Runs once while playing. It refunds half the bet, rounded up (a bet of 25 returns 13), and
	/// zeroes the bet. It tells the server the player left and removes the communicate component.
	/// Then it freezes time and shows the reconnect popup.
	/// </summary>
	public void Disconnected()
	{
		if(!playing)
			return;
		playing = false;
		GamePref.addCoin(Mathf.CeilToInt(OnlineLoadingCommunicate.betCoin/2f));
		OnlineLoadingCommunicate.betCoin = 0;
		this.serverCommunicate.playerExit();
		Destroy(this.serverCommunicate);
		UnityEngine.Time.timeScale = 0;
		OnlineGameplayReconnectController.ShowPopup();
		StopCoroutine(CheckConnectionCoroutine);
	}

	private bool gameOvered = false;
	public static FOnSurvival.SurvivalFinishInformation gameOverInfo;

	/// <summary>
	/// The gameOvered flag makes repeat calls return at once. The finish info is kept in the static
	/// gameOverInfo, the count-up clock stops, and the menu opens without delay.
	/// </summary>
	public void gameOver(FOnSurvival.SurvivalFinishInformation info) {
		if(gameOvered)
			return;
		gameOvered = true;
		playing = false;
		StopCoroutine(CheckConnectionCoroutine);
		
		gameOverInfo = info;
		countupView.stopCount();
		showGameOverMenu();
	}
	
	private IEnumerator showGameOverMenu(float delay) {
		yield return new WaitForSecondsRealtime(delay);
		showGameOverMenu();
	}
	private void showGameOverMenu() {
		gameOverMenu.gameObject.SetActive(true);
	}

	/// <summary>
	/// Returns the first match by name (Transform.Find also accepts slash paths) under any active
	/// canvas, in FindObjectsOfType order. Returns null when no canvas has it.
	/// </summary>
	public Transform find(String name) {
		foreach(var canvas in FindObjectsOfType<Canvas>()) {
			Transform target = canvas.transform.Find(name);
			if(target!=null) {
				return target;
			}
		}
		return null;
	}

	/// <summary>
	/// Asks the spawners in turn and stops at the first whose superHealth returns true.
	/// </summary>
	private void stickmanSuperHealth() {
		foreach(var stickmanSpawner in FindObjectsOfType<AutomaticSpawnController>()) {
			if(stickmanSpawner.superHealth()) {
				return;
			}
		}
	}

	private bool usedTwoStickman = false;
	/// <summary>
	/// The flag is set before the lookup, so a missing TwoAutomaticStickman container means the
	/// step is skipped for good. Otherwise it rebuilds the spawner under the container and clones
	/// it. The first copy goes on child 1 and the second on child 0. Then it removes the old
	/// component at once, its object after 10 seconds, and both point children.
	/// </summary>
	private void twoStickman() {
		if(usedTwoStickman)
			return;
		usedTwoStickman = true;
		GameObject twoStickmanObject = GameObject.Find("TwoAutomaticStickman");
		if(twoStickmanObject==null) {
			return;
		}
		Transform twoStickman = twoStickmanObject.transform;
		AutomaticSpawnController spawner = GameObject.FindObjectOfType<AutomaticSpawnController>();
		AutomaticSpawnController spawner1 = cloneSpawner(spawner);
		spawner1.transform.SetParent(twoStickman);

		// The reparented copy is appended after the container's existing children, so GetChild(0)
		// and GetChild(1) below still return the two original points.
		AutomaticSpawnController spawner2 = Instantiate(spawner1.transform, spawner1.transform.parent, false).GetComponent<AutomaticSpawnController>();
		RectTransform spawnPoint1 = twoStickman.GetChild(0).GetComponent<RectTransform>();
		RectTransform spawnPoint2 = twoStickman.GetChild(1).GetComponent<RectTransform>();
		updateSameSize(spawnPoint2, spawner1.transform);
		updateSameSize(spawnPoint1, spawner2.transform);
		twoStickman.name += "[Updated]";

		GameObject.Destroy(spawner.gameObject, 10);
		GameObject.Destroy(spawner);
		GameObject.Destroy(spawnPoint1.gameObject);
		GameObject.Destroy(spawnPoint2.gameObject);
	}
	/// <summary>
	/// Creates a RectTransform object with the spawner's name, copies the spawner's first two
	/// children under it with their names kept, and copies the spawner component across with
	/// UniGOFunc.CopyComponent.
	/// </summary>
	private AutomaticSpawnController cloneSpawner(AutomaticSpawnController spawner) {
		GameObject go = new GameObject();
		go.name = spawner.name;
		go.AddComponent<RectTransform>();

		Transform newSpawnPoint = Instantiate(spawner.transform.GetChild(0), go.transform, false);
		Transform newStickboard = Instantiate(spawner.transform.GetChild(1), go.transform, false);
		newSpawnPoint.name = spawner.transform.GetChild(0).name;
		newStickboard.name = spawner.transform.GetChild(1).name;

		return UniGOFunc.CopyComponent<AutomaticSpawnController>(spawner, go);
	}
	/// <summary>
	/// Anchors and offsets are copied only when the source has a RectTransform, and the target's
	/// RectTransform is then used without a check. World position, local rotation and scale are
	/// always copied.
	/// </summary>
	static void updateSameSize(Transform original, Transform newTransform) {
		RectTransform rectTransform = original.GetComponent<RectTransform> ();
		RectTransform target = newTransform.GetComponent<RectTransform> ();
		if (rectTransform != null) {
			target.offsetMax = rectTransform.offsetMax;
			target.offsetMin = rectTransform.offsetMin;
			target.anchorMin = rectTransform.anchorMin;
			target.anchorMax = rectTransform.anchorMax;
		}
		newTransform.position = original.position;
		newTransform.localRotation = original.localRotation;
		newTransform.localScale = original.localScale;
	}
	
	public void shareButton() {
		GlobalFunction.onePlayerShareScore();
	}

	public OnlineSurvivalInfomation information;
	private bool saveMeable = true;

	/// <summary>
	/// Tells the server through the static communicate instance that the player left, then loads
	/// the mode-selection scene.
	/// </summary>
	public void backButton() {
		OnlineSurvivalCommunicate.instance.playerExit();
        OnlineSceneManager.loadSelectMode();
	}
}
