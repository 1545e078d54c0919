using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Linq;
using Facebook.Unity;

/// <summary>
/// Main game state controller in PlayingScene
/// </summary>
public class PlayingSceneController : MonoBehaviour {
	/// <summary>
	/// Raw score; a headshot kill adds 2, a normal kill 1, so this is what is shown and saved as
	/// high score.
	/// </summary>
	private int score = 0;
	/// <summary>
	/// Counts kills at 1 each regardless of headshots; every difficulty step and reward point in
	/// addScore is keyed on this value, not on score.
	/// </summary>
	private int killCount = 0;
	/// <summary>
	/// Read once in Awake, so a high score saved during this match does not move the bar the
	/// save-me and game-over checks compare against.
	/// </summary>
	private int bestscore = 0;
	private ScoreBarInterface scoreBar;

	public Transform barrierPanel;

	public Transform playerPrefab;
	public SaveMeMenuController saveMeMenu;
	public SaveMeMenuController2 saveMeMenu2;

	[NonSerialized]
	public StickmanArcherCharacter player;

	private bool firstPlayer = true;
	/// <summary>
	/// Deaths that already got a revive offer: 0 shows the coin menu, 1 the gem menu, 2 or more
	/// ends the game.
	/// </summary>
	private int SaveMeCount = 0;

	/// <summary>
	/// Static, so it is shared across scenes; Start sets it true and both death handling and game
	/// over set it false, after which addScore ignores kills.
	/// </summary>
	public static bool playing;

	[NonSerialized]
	public int collectedCoin = 0;

	public static PlayingSceneController instance;

	[NonSerialized]
	public Transform playingStickman;

	public ItemSpawnController videoRewardSpawner;
	/// <summary>
	/// Built lazily by rewardScorePoints; stays null until the first reward check.
	/// </summary>
	int[] _rewardScorePoints;

	private void Awake()
	{
		instance = this;

		bestscore = GamePref.getScore();
		// Difficulty settings are static on AutomaticStickmanController, so they are reset here
		// for every new match; addScore tightens them from these starting values.
		AutomaticStickmanController.perfectShotCountMin = 3;
		AutomaticStickmanController.perfectShotCountMax = 6;
		AutomaticStickmanController.shootDelay = 4.5f;

		BackgroundAudioController.i.EnableSound(false);

		ShopArmorList.UpdateWeaponTrial();
	}

	[NonSerialized]
	public bool playerAlive = false;

	/// <summary>
	/// Spawns a fresh player from the prefab unless the current archer is still alive, so calling
	/// it twice in a row spawns only once.
	/// </summary>
	private void generatePlayer()
	{
		playerAlive = true;
		playing = true;

		// playerAlive and playing are set before this check, so a revive on a still-alive archer
		// still resumes scoring.
		if(player != null && player.archer != null && player.archer.alive)
		{
			//player is alive!, no need to spawn new one
			return;
		}

		//Instantiate new player
		Transform newPlayer = Instantiate(playerPrefab, playerPrefab.parent, false);
		// Keeps the clone in the prefab's draw order slot within the same parent.
		newPlayer.SetSiblingIndex(playerPrefab.GetSiblingIndex());
		StickmanUpdater newStickmanUpdater = newPlayer.GetComponentInChildren<StickmanUpdater>(true);
		newStickmanUpdater.stickmanName = WeaponPref.getCurrentActiveWeapon().resourceName;

		newPlayer.GetComponentInChildren<DragConsoleController>(true).onDie.AddListener(onPlayerDie);

		//player.stickman might be null while initializing process
		//Must use StickmanUpdater to update the player
		newStickmanUpdater.onInitialized.AddListener((StickmanUpdater stickmanUpdater) => {
			// The old player is removed only once the new one has finished initializing, so there
			// is never a frame with no player object.
			if(player != null) {
				//Delete old player
				Destroy (player.transform.parent.parent.gameObject);

				//Destroy unnecessary player planted on the ground
				foreach (StickmanArcherController stickMan in FindObjectsOfType<StickmanArcherController>()) {
					// Only dead stickmen on the StickmanA layer are removed, leaving live enemies
					// and other layers alone.
					if (!stickMan.alive && stickMan.gameObject.layer == LayerMask.NameToLayer ("StickmanA")) {
						Destroy (stickMan.gameObject);
					}
				}
			}
			player = newStickmanUpdater.stickman;

			// The first spawn of the match gets no shield; every respawn after a revive gets one
			// plus the respawn sound two frames later.
			if(!firstPlayer)
			{
				StartCoroutine(UniGOFunc.JumpFrame(() => {
					newStickmanUpdater.stickman.addShield(true, true, 5);
					ShieldController shield = newStickmanUpdater.stickman.GetComponentInChildren<ShieldController>();
					if (shield != null) {
						AudioSource sound = shield.GetComponent<AudioSource> ();
						if (sound != null) {
							sound.clip = Resources.Load<AudioClip> ("Respawn");
						}
						// Play runs whenever a shield exists, even when the AudioSource lookup
						// returned null.
						sound.Play ();
					}
				}, 2));
			}
			// Set after the check above, so only the first initialized player counts as the first.
			firstPlayer = false;
		});
		newPlayer.gameObject.SetActive(true);
		playingStickman = newPlayer;
	}

	/// <summary>
	/// Applies the shield four times, 0.1 s plus one end of frame apart, removing the shield's
	/// AudioSource each time so the repeats are silent.
	/// </summary>
	private IEnumerator addShield(StickmanArcherCharacter archer)
	{
		archer.addShield(true, true, 5);
		ShieldController shield = archer.GetComponentInChildren<ShieldController>();
		if (shield != null) {
			Destroy (shield.GetComponent<AudioSource> ());
		}

		yield return new WaitForSeconds (0.1f);
		yield return new WaitForEndOfFrame ();
		archer.addShield(true, true, 5);
		shield = archer.GetComponentInChildren<ShieldController>();
		if (shield != null) {
			Destroy (shield.GetComponent<AudioSource> ());
		}

		yield return new WaitForSeconds (0.1f);
		yield return new WaitForEndOfFrame ();
		archer.addShield(true, true, 5);
		shield = archer.GetComponentInChildren<ShieldController>();
		if (shield != null) {
			Destroy (shield.GetComponent<AudioSource> ());
		}

		yield return new WaitForSeconds (0.1f);
		yield return new WaitForEndOfFrame ();
		archer.addShield(true, true, 5);
		shield = archer.GetComponentInChildren<ShieldController>();
		if (shield != null) {
			Destroy (shield.GetComponent<AudioSource> ());
		}

	}

	// Use this for initialization
	void Start () {
		scoreBar = FindObjectOfType<ScoreBarController> ();
		scoreBar.initValue (score);
		playing = true;

		// Barrier rotates at 60 s and every 120 s after; it unrotates at 120 s and every 120 s
		// after, so it alternates each minute.
		InvokeRepeating ("rotateBarrier", 60, 120);
		InvokeRepeating ("unRotateBarrier", 120, 120);

		// Waits until end of frame so objects found in Start, such as the score bar, exist before
		// the player spawns.
		StartCoroutine (UniGOFunc.endFrameCoroutine (() => {
			generatePlayer();
		}));
	}

	/// <summary>
	/// Called per kill; each threshold below is an exact match on killCount, so it fires once when
	/// the count passes that value.
	/// </summary>
	public void addScore(StickmanArcherCharacter archer)
	{	
		if (!playing) {
			return;
		}

		killCount += 1;

		score += archer.lastHitHeadshot ? 2 : 1;//increase by 2 if lastHit is a head shot. For example, killing stickmanB with head shot would increase 2
		scoreBar.addScore (archer.lastHitHeadshot ? 2 : 1, new Vector2 (0, 0));

		if (killCount == 4) {
			foreach (AutomaticSpawnController spawner in FindObjectsOfType<AutomaticSpawnController>()) {
				// From the 4th kill on, spawners may move stickmen.
				spawner.isStickmanMove = true;//Allow stickman to move (Not spawn more than 2 immediately)
			}
		}
		if (killCount == 7) {
			barrierPanel.gameObject.SetActive(true);
		}
		if (killCount == 12) {
			// At 12 kills both the live player and the hidden prefab start moving, so later
			// respawns also move.
			moveStickarcher(player.GetComponentInParent<StickmanUpdater>());
			moveStickarcher(playerPrefab.GetComponentInChildren<StickmanUpdater> (true));
		}

		if (killCount == 4) {
			AutomaticStickmanController.perfectShotCountMin = 2;
			AutomaticStickmanController.perfectShotCountMax = 4;
		}
		if (killCount == 10) {
			AutomaticStickmanController.perfectShotCountMin = 1;
			AutomaticStickmanController.perfectShotCountMax = 3;
		}
		if (killCount == 15) {
			AutomaticStickmanController.perfectShotCountMin = 1;
			AutomaticStickmanController.perfectShotCountMax = 2;
		}
		if (killCount == 20) {
			AutomaticStickmanController.perfectShotCountMin = 1;
			AutomaticStickmanController.perfectShotCountMax = 1;
		}
		if (killCount == 10) {
			AutomaticStickmanController.shootDelay = 3.5f;
		}
		if (killCount == 30) {
			AutomaticStickmanController.shootDelay = 3f;
		}
		if (killCount == 50) {
			stickmanSuperHealth ();
		}
		if (killCount == 60) {
			stickmanSuperHealth ();
		}
		if (killCount == 20) {
			twoStickman ();
		}

		// Spawns a video reward item only when at least two of the four item types are below 5 in
		// stock.
		if (hasReward (killCount)) {
			int itemCount = new int[] {
				ItemPref.getHealthItem (),
				ItemPref.getShieldItem (),
				ItemPref.getSuperDamageItem (),
				ItemPref.getFreezeItem ()
			}.Where ((int number) => {
				return number < 5;
			}).Count();
			if (itemCount >= 2) {
				videoRewardSpawner.genNewItem ();
			}
		}

	}

	/// <summary>
	/// Index 0 is -1 so it never matches; index 1 lies in 11..29; index i for i &gt;= 2 lies in
	/// [max(first+15, (i-1)*30), i*30). With first = 20, index 2 is drawn from [35, 60) and index 3
	/// from [60, 90).
	/// </summary>
	int[] rewardScorePoints {
		get {
			if (_rewardScorePoints == null) {
				_rewardScorePoints = new int[51];
				_rewardScorePoints [0] = -1;
				_rewardScorePoints [1] = UnityEngine.Random.Range (11, 30);
				for (int i = 2; i < _rewardScorePoints.Length; i++) {
					// Random.Range with ints excludes the upper bound; when first+15 is at least
					// i*30, as with first = 29 and i = 1, the range is empty and returns the lower
					// bound.
					_rewardScorePoints [i] = UnityEngine.Random.Range (Mathf.Max (_rewardScorePoints [1] + 15, ((i - 1) * 30)), (i * 30));
				}
			}
			return _rewardScorePoints;
		}
	}

	/// <summary>
	/// Exact match, so each chosen kill count can trigger a reward once.
	/// </summary>
	public bool hasReward(int score) {
		return rewardScorePoints.Contains (score);
	}


	public int getCurrentPlayingScore()
	{
		return score;
	}

	/// <summary>
	/// Move stickarcher!
	/// </summary>
	/// <param name="player">Stickarcher</param>
	private void moveStickarcher(StickmanUpdater player)
	{
		MovableObject moving = player.gameObject.AddComponent<MovableObject> ();
		moving.speed = 120;
		moving.loopType = iTween.LoopType.pingPong;

		//Get movepoint and put it on the player's x position (Height does not change)
		Transform playerMovePoint = player.transform.parent.Find ("StickmanMovePoint");
		// Only x is taken from the player; the move point keeps its own height and depth.
		playerMovePoint.position = new Vector3 (player.transform.position.x, playerMovePoint.position.y, playerMovePoint.position.z);

		moving.points = playerMovePoint;
	}

	/// <summary>
	/// Bound to the player's onDie event; ends play for this death and routes to a revive menu or
	/// game over.
	/// </summary>
	public void onPlayerDie()
	{
		playerAlive = false;

		if (!playing) {
			return;
		}

		// During the tutorial the player always respawns after 2.5 s, with no revive offer or game
		// over.
		if (GamePlayGuideController.inGuide) {
			StartCoroutine (delayCoroutine (() => {
				generatePlayer();
			}, 2.5f));
			return;
		}

		if(score > bestscore)
		{
			ArchievementList.instance.addHighScoreArchievement(1);//Break Highscore
		}

		if(SaveMeCount == 0)
		{
			StartCoroutine(showSaveMeMenu(1.5f));
			SaveMeCount++;
		}
		else if(SaveMeCount == 1)
		{
			StartCoroutine(showSaveMeMenu2(1.5f));
			SaveMeCount++;
		}
		else
		{
			gameOver(1.5f);
		}

		// Set after the menu coroutines start; those only show their menus after 1.5 s.
		playing = false;
	}

	/// <summary>
	/// Delay for specified delay seconds
	/// </summary>
	/// <param name="action">Action to perform</param>
	/// <param name="delay">Delay seconds</param>
	private IEnumerator delayCoroutine(Action action, float delay)
	{
		yield return new WaitForSeconds (delay);
		action ();
	}

	/// <summary>
	/// Show SaveMeMenu with delay
	/// </summary>
	private IEnumerator showSaveMeMenu(float time)
	{
		yield return new WaitForSeconds (time);
		// Cleared when a revive is bought; onClose ends the game only while it is still set.
		startSaveMeMenu = true;

		//activate SaveMeMenu to show
		saveMeMenu.gameObject.SetActive(true);
		saveMeMenu.startUI ();
		// Fresh events each time, so listeners from an earlier showing cannot fire twice.
		saveMeMenu.onBuyComplete = new UnityEvent ();
		saveMeMenu.onClose = new UnityEvent ();
		saveMeMenu.onBuyComplete.AddListener (() => {
			startSaveMeMenu = false;
			generatePlayer ();
		});
		saveMeMenu.onClose.AddListener (() => {
			if (startSaveMeMenu) {
				gameOver (0);
			}
		});
	}

	/// <summary>
	/// Show SaveMeMenu with delay
	/// </summary>
	private IEnumerator showSaveMeMenu2(float time)
	{
		yield return new WaitForSeconds (time);
		startSaveMeMenu = true;

		//activate SaveMeMenu to show
		saveMeMenu2.gameObject.SetActive(true);
		saveMeMenu2.startUI ();
		saveMeMenu2.onBuyComplete = new UnityEvent ();
		saveMeMenu2.onClose = new UnityEvent ();
		saveMeMenu2.onBuyComplete.AddListener (() => {
			startSaveMeMenu = false;
			generatePlayer ();
		});
		saveMeMenu2.onClose.AddListener (() => {
			if (startSaveMeMenu) {
				gameOver (0);
			}
		});
	}

	/// <summary>
	/// Make barrier be on progress of "Rotate" animation.
	/// Might be perfomed not by script, but animation clip as key event (This needs trigger from script)
	/// </summary>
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
		if(!RemoveAdsPref.IsAdRemoved()){
			GlobalFunction.showInterstitialAds();
		}
		SceneManager.startMenu();
	}
	public void resetGame()
	{
		if(!RemoveAdsPref.IsAdRemoved()){
			GlobalFunction.showInterstitialAds();
		}
		SceneManager.resetCurrentScene();
	}

	private bool startSaveMeMenu = false;

	/// <summary>
	/// With delay 0 the menu shows at once; otherwise it shows after the delay through the
	/// coroutine overload.
	/// </summary>
	private void gameOver(float delay = 0)
	{
		playing = false;
		// Compares against the score read in Awake, so the new best is saved only at game over,
		// not on each kill.
		if(bestscore < score)
		{
			GamePref.updateScore(score);
			GlobalFunction.NewHighScore(score);
		}

		if(delay == 0)
		{
			showGameOverMenu();
		}
		else
		{
			StartCoroutine(showGameOverMenu(delay));
		}
	}

	/// <summary>
	/// Show GameOverMenu with delay
	/// </summary>
	private IEnumerator showGameOverMenu(float delay)
	{
		yield return new WaitForSeconds (delay);
		showGameOverMenu();
	}
	private void showGameOverMenu()
	{
		//score set
		gameOverMenu.setValue(score, bestscore, collectedCoin);

		gameOverMenu.gameObject.SetActive(true);
	}
	public GameOverMenuController gameOverMenu;

	/// <summary>
	/// Find child by name in Canvas elements
	/// </summary>
	/// <returns>The found Transform</returns>
	/// <param name="name">Name of child to find in Canvas elements</param>
	public Transform find(string name)
	{
		// Returns the first match across all canvases; the search order of FindObjectsOfType is
		// not defined, so duplicate names give either.
		foreach (Canvas canvas in FindObjectsOfType<Canvas> ()) {
			Transform found = canvas.transform.Find (name);
			if (found != null) {
				return found;
			}
		}
		return null;
	}

	/// <summary>
	/// Allows stickmanA to super health if it is available
	/// </summary>
	private void stickmanSuperHealth()
	{
		// Stops at the first spawner whose superHealth returns true, so at most one spawner is
		// affected per call.
		foreach (AutomaticSpawnController control in FindObjectsOfType<AutomaticSpawnController> ()) {
			if (control.superHealth ()) {
				return;
			}
		}
	}

	private bool usedTwoStickman = false;

	/// <summary>
	/// Two stickman spawn at once after 20 score
	/// </summary>
	private void twoStickman()
	{
		// Guard so the split into two spawners runs only once per match.
		if (usedTwoStickman) {
			return;
		}
		usedTwoStickman = true;

		GameObject canvasGameObject = GameObject.Find ("TwoAutomaticStickman");
		if (canvasGameObject == null) {
			return;
		}
		Transform canvasObj = canvasGameObject.transform;

		AutomaticSpawnController spawner = FindObjectOfType<AutomaticSpawnController> ();
		AutomaticSpawnController newSpawner = cloneSpawner (spawner);
		newSpawner.transform.SetParent (canvasObj);
		// The second spawner is cloned from the first clone, not from the original.
		AutomaticSpawnController newSpawner2 = Instantiate (newSpawner.transform, newSpawner.transform.parent, false).GetComponent<AutomaticSpawnController>();

		RectTransform flag1 = canvasObj.GetChild (0).GetComponent<RectTransform> ();
		RectTransform flag2 = canvasObj.GetChild (1).GetComponent<RectTransform> ();

		// The clones take the flag rects crosswise: the first clone uses flag2 and the second uses
		// flag1.
		updateSameSize (flag2, newSpawner.transform);
		updateSameSize (flag1, newSpawner2.transform);

		canvasObj.name = canvasObj.name + "[Updated]";

		// The spawner component goes at once, stopping spawning, while its object stays 10 s more.
		Destroy (spawner.gameObject, 10);
		Destroy (spawner);

		Destroy (flag1.gameObject);
		Destroy (flag2.gameObject);
	}

	/// <summary>
	/// Clones the spawner.
	/// </summary>
	/// <returns>The cloned spawner.</returns>
	/// <param name="spawner">Spawner to clone</param>
	private AutomaticSpawnController cloneSpawner(AutomaticSpawnController spawner)
	{
		GameObject newSpawner = new GameObject ();
		newSpawner.name = spawner.name;
		newSpawner.AddComponent<RectTransform> ();
		// Child 0 and child 1 must exist in the source spawner; both are copied in the same order.
		Transform generator = Instantiate (spawner.transform.GetChild (0), newSpawner.transform, false);
		Transform indicator = Instantiate (spawner.transform.GetChild(1), newSpawner.transform, false);

		//Delete (clone) in the name
		generator.name = spawner.transform.GetChild (0).name;
		indicator.name = spawner.transform.GetChild (1).name;

		return UniGOFunc.CopyComponent (spawner, newSpawner.gameObject);
	}

	/// <summary>
	/// Make new object doesn't change size and position as original one 
	/// (In fact, rectTransform's anchorMin and anchorMax are changed)
	/// </summary>
	/// <param name="original">Origin</param>
	/// <param name="newTransform">New Object</param>
	private static void updateSameSize(Transform original, Transform newTransform)
	{
		RectTransform originalRect = original.GetComponent<RectTransform>();
		RectTransform newRectTransform = newTransform.GetComponent<RectTransform>();

		if(originalRect != null)
		{
			// Offsets are copied before anchors, both taken from the original.
			newRectTransform.offsetMax = originalRect.offsetMax;
			newRectTransform.offsetMin = originalRect.offsetMin;
			newRectTransform.anchorMin = originalRect.anchorMin;
			newRectTransform.anchorMax = originalRect.anchorMax;
		}

		// Position is set after the rect values, so the world position of the original wins.
		newTransform.position = original.position;
		newTransform.localRotation = original.localRotation;
		newTransform.localScale = original.localScale;
	}

	public void shareButton()
	{
		GlobalFunction.onePlayerShareScore();
	}
}
