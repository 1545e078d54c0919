/*
 * Drives the game's scenes frame by frame with scripted touches, keys and contacts, then checks
 * the game's own objects, prefs and UI text. Load, Press and Shoot advance the engine clock
 * themselves, so each assertion sees the state after the stated frames or seconds. Guided marks
 * all three tutorial steps done so a plain load starts a normal match; only the guide test then
 * starts the tutorial on purpose. Enemy and Hit pick the live AI archer and deliver a contact to a
 * named body part, which drives damage, scoring and coins without the arrow having to fly there.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

/// The single-player match, the tutorial, two players and the weapon trial, run from the scene
/// table through the game's own classes.
public class MatchTests : GameTest
{
    /// <summary>
    /// Layers are looked up by name, so the StickmanB, ArrowA and ArrowB checks hold whatever
    /// numbers the scene table assigns.
    /// </summary>
    static int Layer(string name) => LayerMask.NameToLayer(name);

    /// <summary>
    /// Flush and three frames follow the load, so the new scene's objects exist and have run their
    /// first updates before any Find.
    /// </summary>
    static void Load(string scene)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        Engine.Flush();
        Engine.Frames(3);
    }

    /// <summary>
    /// With all three flags set, a plain load keeps the guide controller inactive, as the guide
    /// test's last assertion shows; startGuide clears the item flag again.
    /// </summary>
    static void Guided()
    {
        GuidePref.isAimingGuided.setValue(true);
        GuidePref.isBoomGuided.setValue(true);
        GuidePref.isItemGuided.setValue(true);
    }

    /// <summary>
    /// A press and release at one point is a tap; the two frames let the tapped control react
    /// before the caller asserts.
    /// </summary>
    static void Press(float x, float y)
    {
        InputFeed.Press(x, y);
        InputFeed.Release(x, y);
        Engine.Frames(2);
    }

    /// The player drags back from (400,400) to (250,300) and lets go; the arrow leaves when the
    /// 1 s shot clip ends, and the bow is loaded again 0.3 s later.
    static ArrowController Shoot()
    {
        InputFeed.Press(400, 400);
        InputFeed.Drag(250, 300);
        InputFeed.Release(250, 300);
        Engine.Frames(3);
        // 1.02 s clears the 1 s shot clip with a frame to spare, so the new arrow exists when it
        // is looked up.
        Engine.Wait(1.02f);
        ArrowController arrow = Object.FindObjectsOfType<ArrowController>().Last();
        // The extra 0.3 s lets the bow reload, so a following Shoot can pull again.
        Engine.Wait(0.3f);
        return arrow;
    }

    /// <summary>
    /// Only live archers on the StickmanB layer count, so a killed enemy still in the scene is
    /// skipped and its replacement is found.
    /// </summary>
    static StickmanArcherCharacter Enemy() => Object.FindObjectsOfType<StickmanArcherCharacter>()
        .First(c => c.gameObject.layer == Layer("StickmanB") && c.archer.alive);

    /// <summary>
    /// The contact goes to the archer's named child (Head or Body), so that part's damage rule
    /// applies wherever the arrow actually is.
    /// </summary>
    static void Hit(ArrowController arrow, StickmanArcherCharacter target, string part) =>
        Contacts.Deliver(arrow.gameObject, target.archer.transform.Find(part).gameObject);

    /// <summary>
    /// The score is read from the bar's text, so the tests compare strings such as "0" and "50".
    /// </summary>
    static string Score() => GameObject.Find("ScoreBar/Value").GetComponent<Text>().text;

    [Fact]
    public void MatchStartsWithEquippedWeaponAndArmorAndTheAiShoots()
    {
        Guided();
        // Weapon 2 and armor 1 are equipped before the load; the checks below tie them to the
        // knife arrow, the santa body and 110 maximum health.
        WeaponPref.weapons[2].setActive();
        ShopArmorList.setCurrentArmor(1);
        Load("PlayingScene");

        StickmanArcherCharacter player = PlayingSceneController.instance.player;
        Assert.Equal("Stickman_santa(Clone)", player.name);
        Assert.Equal(110, player.health.maximumHealth);
        Assert.Equal("StickmanKnife_Arrow", player.archer.GetComponentInChildren<WeaponGenerator>().arrowPrefab.name);

        // The AI orders a shot at 0.5 s: after 1 s it bows, pulls, and shoots 1 s later.
        StickmanArcherController ai = Enemy().archer;
        // At 1.9 s the AI is pulling (order at 0.5 s plus 1 s) but has not shot yet.
        Engine.Wait(1.9f);
        Assert.True(ai.anim.IsPlaying("Pulling"));
        // A further 2.3 s takes the clock to 4.2 s, past the shot at 2.5 s; Single shows that only
        // the AI has fired.
        Engine.Wait(2.3f);
        ArrowController arrow = Object.FindObjectsOfType<ArrowController>().Single();
        Assert.Equal(Layer("ArrowB"), arrow.gameObject.layer);
        // One frame later the x coordinate has dropped, so the AI's arrow flies left toward the
        // player.
        float x = arrow.transform.position.x;
        Engine.Frame();
        Assert.True(arrow.transform.position.x < x);
    }

    [Fact]
    public void DragAimsAndReleaseShootsWithTheDragsAngleAndForce()
    {
        Guided();
        Load("PlayingScene");
        DragConsoleController console = Object.FindObjectOfType<DragConsoleController>();
        // showGuide is forced on so the aiming guide's visibility can be checked during the drag.
        console.showGuide = true;
        BowGuideController guide = console.archerCharacter.archer.guide;

        InputFeed.Press(400, 400);
        InputFeed.Drag(250, 300);
        Engine.Frames(2);
        Assert.True(guide.gameObject.activeSelf);
        Assert.True(console.archerCharacter.archer.anim.IsPlaying("Pulling"));

        InputFeed.Release(250, 300);
        Engine.Frames(2);
        Assert.False(guide.gameObject.activeSelf);
        // The arrow appears only after the 1 s shot clip, so the lookup waits for it.
        Engine.Wait(1);
        ArrowController arrow = Object.FindObjectsOfType<ArrowController>().Single();
        // Drag (150, 100): 33.7 degrees, pulled 180/300 of the way, 200 + 0.6 x 400 = 440, which
        // is 366 across and 244 up at the start.
        Vector3 from = arrow.transform.position;
        Engine.Frame();
        // One frame's displacement times 60 gives units per second at 60 frames a second,
        // comparable with the 366 and 244 launch figures.
        Vector2 step = (arrow.transform.position - from) * 60;
        Assert.InRange(step.x, 363, 369);
        Assert.InRange(step.y, 230, 245);
    }

    [Theory]
    [InlineData("Head", 1, "2", 15)]    // 40 x 3 kills at once: a headshot scores 2, drops 15 coins
    [InlineData("Body", 3, "1", 10)]    // 40 a hit: the third kills, scores 1, drops 10 coins
    public void HitDamagesByBodyPartAndAKillScoresAndPays(string part, int hits, string score, int coins)
    {
        Guided();
        Load("PlayingScene");
        long before = GamePref.getCoin();
        StickmanArcherCharacter enemy = Enemy();
        for (int i = 0; i < hits; i++)
        {
            // Body hits: i = 0, 1, 2 reads 100, 60, 20; the third 40 hit takes 20 to 0, which is
            // asserted below rather than -20.
            Assert.Equal(100 - 40 * i, enemy.health.currentHealth);
            Assert.Equal("0", Score());
            Hit(Shoot(), enemy, part);
        }
        // Two frames let the kill reach the alive flag, the score bar and the coin balance.
        Engine.Frames(2);

        Assert.False(enemy.archer.alive);
        Assert.Equal(0, enemy.health.currentHealth);
        Assert.Equal(score, Score());
        // Coins are compared with the balance taken before the first hit, so only the kill's
        // reward counts.
        Assert.Equal(before + coins, GamePref.getCoin());
        // After 2 s Enemy() finds a different live archer, so the dead one has been replaced.
        Engine.Wait(2);
        Assert.NotSame(enemy, Enemy());
    }

    [Fact]
    public void BloodTakesTheHitBodysMassAgainstTheArrows()
    {
        Guided();
        Load("PlayingScene");
        StickmanArcherCharacter enemy = Enemy();
        ArrowController arrow = Shoot();
        // The mass is set after the shot but before the contact, so the hit reads the new value.
        enemy.archer.transform.Find("Head").GetComponent<Rigidbody2D>().mass = 4;
        Hit(arrow, enemy, "Head");
        // The character's own hit blood only: 415 x 1/4 is below the collision blood's 200.
        Assert.Single(Object.FindObjectsOfType<BloodController>());
    }

    [Fact]
    public void KillCountsStepTheDifficulty()
    {
        Guided();
        Load("PlayingScene");
        PlayingSceneController scene = PlayingSceneController.instance;
        StickmanArcherCharacter enemy = Enemy();
        // addScore is called directly with the same enemy fifty times, a frame apart, so no combat
        // is needed to climb the difficulty table.
        for (int kill = 1; kill <= 50; kill++)
        {
            scene.addScore(enemy);
            Engine.Frame();
            // The shot-count bounds and delay are static members, so they are read fresh after
            // each frame.
            int min = AutomaticStickmanController.perfectShotCountMin, max = AutomaticStickmanController.perfectShotCountMax;
            float delay = AutomaticStickmanController.shootDelay;
            if (kill == 3) Assert.Equal((3, 6, 4.5f), (min, max, delay));
            if (kill == 4) Assert.True(Object.FindObjectOfType<AutomaticSpawnController>().isStickmanMove);
            // Kills 6 and 7 pin the barrier step: hidden at 6, shown from 7.
            if (kill == 6) Assert.Equal((2, 4, false), (min, max, scene.barrierPanel.gameObject.activeSelf));
            if (kill == 7) Assert.True(scene.barrierPanel.gameObject.activeSelf);
            // Kill 11 lowers the bounds to 1 and 3 and the delay to 3.5 s while the player is
            // still fixed; from kill 12 the player sits under a MovableObject.
            if (kill == 11) Assert.Equal((1, 3, 3.5f, false), (min, max, delay, scene.player.GetComponentInParent<MovableObject>() != null));
            if (kill == 12) Assert.NotNull(scene.player.GetComponentInParent<MovableObject>());
            // A second spawner appears between kills 19 and 20, when the bounds narrow from 1 and
            // 2 to exactly 1.
            if (kill == 19) Assert.Equal((1, 2, 1), (min, max, Object.FindObjectsOfType<AutomaticSpawnController>().Length));
            if (kill == 20) Assert.Equal((1, 1, 2), (min, max, Object.FindObjectsOfType<AutomaticSpawnController>().Length));
            if (kill == 30) Assert.Equal(3f, delay);
        }
        // After fifty kills at least one spawner's first child carries a health scale of 1.5.
        Assert.Contains(Object.FindObjectsOfType<AutomaticSpawnController>(),
            spawner => spawner.transform.GetChild(0).GetComponent<StickmanUpdater>().healthScale == 1.5f);
        // The bar counts every addScore call, so fifty calls read "50".
        Assert.Equal("50", Score());
    }

    [Fact]
    public void ItemButtonSpendsStockThenCoinsAndRefusesWhenCoinsAreShort()
    {
        Guided();
        Load("PlayingScene");
        ItemPanelController panel = Object.FindObjectOfType<ItemPanelController>();
        StickmanArcherCharacter player = PlayingSceneController.instance.player;
        long coins = GamePref.getCoin();

        // Key 3 uses the stocked shield: stock falls to 0 and the coin balance is untouched.
        InputFeed.Key("3");
        Engine.Frames(2);
        Assert.Equal((0, coins), (ItemPref.getShieldItem(), GamePref.getCoin()));
        Assert.NotNull(player.GetComponentInChildren<ShieldController>());
        // The shield is gone after 5.1 s, so it lasts no longer than that.
        Engine.Wait(5.1f);
        Assert.Null(player.GetComponentInChildren<ShieldController>());

        // With no stock left, the button charges 50 coins for the shield instead.
        panel.touchedShield();
        Engine.Frame();
        Assert.Equal(coins - 50, GamePref.getCoin());
        Assert.NotNull(player.GetComponentInChildren<ShieldController>());
        Engine.Wait(5.1f);

        // Adding the difference sets the balance to exactly 40, below the 50 price; from 950, for
        // example, it adds -910.
        GamePref.addCoin(40 - GamePref.getCoin());
        // At 40 coins the touch is refused: the balance stays 40 and no shield appears.
        panel.touchedShield();
        Engine.Frame();
        Assert.Equal(40, GamePref.getCoin());
        Assert.Null(player.GetComponentInChildren<ShieldController>());
    }

    [Fact]
    public void ItemKeysHealArmAndFreeze()
    {
        Guided();
        Load("PlayingScene");
        StickmanArcherCharacter player = PlayingSceneController.instance.player;
        InputFeed.Key("1");
        Engine.Frames(2);
        Assert.Equal(1, ItemPref.getHealthItem());    // full health takes no heal
        // The 50 damage gives the heal something to do; keys 1, 2 and 4 go in together and six
        // frames let all three take effect.
        player.health.addHealth(-50);
        foreach (string key in new[] { "1", "2", "4" }) InputFeed.Key(key);
        Engine.Frames(6);

        // Health returns from 50 to 100, and each of the three stocks falls from 1 to 0.
        Assert.Equal(100, player.health.currentHealth);
        Assert.Equal(1, player.archer.superArrow);
        Assert.True(Enemy().freeze);
        Assert.Equal((0, 0, 0), (ItemPref.getHealthItem(), ItemPref.getSuperDamageItem(), ItemPref.getFreezeItem()));
    }

    [Fact]
    public void DeathOffersCoinsThenDiamondsOrVideoThenEndsWithTheBestScoreKept()
    {
        Guided();
        // The coin balance is seeded through the legacy coin key; the coin revive below leaves it
        // at 0.
        PlayerPrefs.SetString(GamePref.oldCoinKey, "500");
        // A stored best of 1, which this game's score of 2 must beat.
        GamePref.updateScore(1);
        Load("PlayingScene");
        PlayingSceneController scene = PlayingSceneController.instance;
        scene.addScore(Enemy());
        scene.addScore(Enemy());

        // 1000 damage exceeds the player's health, so this is a kill at once.
        scene.player.health.addHealth(-1000);
        // 1.6 s is long enough for the save-me menu to open after a death.
        Engine.Wait(1.6f);
        Assert.True(scene.saveMeMenu.gameObject.activeSelf);
        scene.saveMeMenu.buyByCoin();
        Engine.Frames(3);
        Assert.Equal(0, GamePref.getCoin());
        Assert.True(scene.player.archer.alive);
        // A coin revive also gives the player a shield.
        Assert.NotNull(scene.player.GetComponentInChildren<ShieldController>());

        scene.player.health.addHealth(-1000);
        Engine.Wait(1.6f);
        // The diamond purchase does not revive here and the second menu stays open, so the video
        // revive is tried next.
        scene.saveMeMenu2.buyByDiamond();
        Assert.True(scene.saveMeMenu2.gameObject.activeSelf);
        scene.saveMeMenu2.buyByAds();
        Engine.Frames(3);
        Assert.True(scene.player.archer.alive);

        // The third death has no save-me left and ends on the game over.
        scene.player.health.addHealth(-1000);
        Engine.Wait(1.6f);
        Assert.True(scene.gameOverMenu.gameObject.activeSelf);
        // The menu shows the old best, 1, while the stored best becomes 2.
        Assert.Equal(("2", "1"), (scene.gameOverMenu.scoreText.text, scene.gameOverMenu.bestText.text));
        Assert.Equal(2, GamePref.getScore());
    }

    [Fact]
    public void AFailedVideoLeavesEachSaveMeCountingDownToTheGameOver()
    {
        Guided();
        // Offline makes the video revive fail.
        Engine.Offline = true;
        // The first pass fails the video on the first save-me menu; the second spends the coin
        // revive, dies again and fails the video on the second menu.
        foreach (bool second in new[] { false, true })
        {
            Load("PlayingScene");
            PlayingSceneController scene = PlayingSceneController.instance;
            scene.player.health.addHealth(-1000);
            Engine.Wait(1.6f);
            if (second)
            {
                scene.saveMeMenu.buyByCoin();
                Engine.Frames(3);
                scene.player.health.addHealth(-1000);
                Engine.Wait(1.6f);
                scene.saveMeMenu2.buyByAds();
            }
            else
            {
                scene.saveMeMenu.buyByAds();
            }
            // After the failed video the menu's countdown runs out within 10.5 s and the game over
            // opens.
            Engine.Wait(10.5f);
            Assert.True(scene.gameOverMenu.gameObject.activeSelf);
        }
    }

    [Fact]
    public void EveryFifthGameOverOffersTheRatePrompt()
    {
        Guided();
        // The game-over count has to survive each reload, since only the fifth game shows the rate
        // prompt.
        for (int game = 1; game <= 5; game++)
        {
            Load("PlayingScene");
            PlayingSceneController scene = PlayingSceneController.instance;
            scene.player.health.addHealth(-1000);
            Engine.Wait(1.6f);
            // closeMenu declines the revive, which leads straight to the game over.
            scene.saveMeMenu.closeMenu();
            Engine.Frames(2);
            Assert.True(scene.gameOverMenu.gameObject.activeSelf);
            Assert.Equal(game == 5, Object.FindObjectOfType<RateMeController>() != null);
        }
    }

    [Fact]
    public void PauseStopsTimeUntilResumedAndRestartAndHomeLoadTheirScenes()
    {
        Guided();
        Load("PlayingScene");
        // A tap near the top-right corner pauses at time scale 0; a tap at the centre resumes.
        Press(1860, 1020);
        Assert.Equal(0, Time.timeScale);
        Press(960, 640);
        Assert.Equal(1, Time.timeScale);

        PlayingSceneController first = PlayingSceneController.instance;
        // resetGame reloads the scene, shown by a new controller instance.
        first.resetGame();
        Engine.Frames(2);
        Assert.NotSame(first, PlayingSceneController.instance);
        // toStartMenu is called on the new instance and ends on StartScene.
        PlayingSceneController.instance.toStartMenu();
        Engine.Frames(2);
        Assert.Equal("StartScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void GuideRunsAimBombAndItemStepsOnceWithWeaponZeroAndLeftHand()
    {
        Guided();
        // Right hand, weapon 3 and the right-hand scene are set first so the guide's own choices
        // show.
        GamePref.setLeftHand(false);
        WeaponPref.weapons[3].setActive();
        Load("PlayingSceneRight");
        // startGuide loads a scene, so Flush and frames follow before the checks.
        Object.FindObjectOfType<GuideButton>().startGuide();
        Engine.Flush();
        Engine.Frames(5);
        Assert.Equal("PlayingScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal((0, true), (WeaponPref.getCurrentActiveWeapon().index, GamePref.isLeftHand()));
        GamePlayGuideController guide = Object.FindObjectOfType<GamePlayGuideController>();
        Assert.True(guide.aimGuide.gameObject.activeSelf);

        // A body hit on the enemy completes the aiming step.
        Hit(Shoot(), Enemy(), "Body");
        Assert.True(GuidePref.isAimingGuided.getValue());
        // 0.7 s later a bomb exists; delivering it to the player's archer completes the bomb step.
        Engine.Wait(0.7f);
        Contacts.Deliver(Object.FindObjectOfType<BoomController>().gameObject, PlayingSceneController.instance.player.archer.gameObject);
        Assert.True(GuidePref.isBoomGuided.getValue());
        Engine.Wait(1.2f);
        Assert.True(guide.superDamageGuide.superDamageGuideView.gameObject.activeSelf);
        Shoot();
        Assert.False(GuidePref.isItemGuided.getValue());    // the hint is still open
        // Tapping at (960, 300) closes the hint, so the next shot completes the item step.
        Press(960, 300);
        Shoot();
        Assert.True(GuidePref.isItemGuided.getValue());
        Engine.Wait(1);
        Assert.True(guide.congratulationView.gameObject.activeSelf);
        Assert.False(GamePlayGuideController.inGuide);

        // A fresh load after the guide keeps its controller inactive; FindObjectOfType(true)
        // includes inactive objects.
        Load("PlayingScene");
        Engine.Frames(3);
        Assert.False(Object.FindObjectOfType<GamePlayGuideController>(true).gameObject.activeSelf);
    }

    [Theory]
    [InlineData(true, "PlayingScene", 1)]
    [InlineData(false, "PlayingSceneRight", -1)]
    public void HandPicksTheSceneWhereItemsStillReachThePlayer(bool leftHand, string sceneName, float panelScale)
    {
        Guided();
        GamePref.setLeftHand(leftHand);
        // The game's own SceneManager, not Unity's, picks the scene from the hand setting.
        SceneManager.playingScene();
        Engine.Flush();
        Engine.Frames(3);
        Assert.Equal(sceneName, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // The right-hand scene mirrors the item panel with an x scale of -1.
        Assert.Equal(panelScale, Object.FindObjectOfType<ItemPanelController>().transform.localScale.x);
        // Key 3 must still give the player a shield in either layout.
        InputFeed.Key("3");
        Engine.Frames(2);
        Assert.NotNull(PlayingSceneController.instance.player.GetComponentInChildren<ShieldController>());
    }

    [Fact]
    public void TwoPlayersEachShootWithTheirOwnHalfOfTheScreen()
    {
        // Right-hand armor 5 dresses the right side as the cowboy; the left side keeps
        // Stickman_none.
        ShopArmorList.TwoPlayerArmorRight.setValue(5);
        Load("TwoPlayer");
        // sides[0] is the left archer and sides[1] the right, as the name check confirms.
        StickmanArcherCharacter[] sides = Object.FindObjectsOfType<DragConsoleController>().Select(c => c.archerCharacter).ToArray();
        Assert.Equal(("Stickman_none(Clone)", "Stickman_cowboy(Clone)"), (sides[0].name, sides[1].name));

        // A drag starting at x 1500 lies in the right half and pulls only the right archer.
        InputFeed.Press(1500, 400);
        InputFeed.Drag(1650, 300);
        Engine.Frames(2);
        Assert.Equal((false, true), (sides[0].archer.anim.IsPlaying("Pulling"), sides[1].archer.anim.IsPlaying("Pulling")));
        InputFeed.Release(1650, 300);
        Engine.Frames(2);
        // Shoot then drives the left side from (400, 400); the remaining arrow is the right
        // side's.
        ArrowController left = Shoot();
        ArrowController right = Object.FindObjectsOfType<ArrowController>().Single(a => a != left);
        Assert.Equal((Layer("ArrowA"), Layer("ArrowB")), (left.gameObject.layer, right.gameObject.layer));

        Vector3 l = left.transform.position, r = right.transform.position;
        Engine.Frame();
        // One frame later the left arrow has moved right and the right arrow left.
        Assert.True(left.transform.position.x > l.x && right.transform.position.x < r.x);
    }

    [Fact]
    public void TwoPlayerKillCountsTheAchievementOnceAndStartsTheNextRound()
    {
        Load("TwoPlayer");
        TwoPlayerSceneController round = Object.FindObjectOfType<TwoPlayerSceneController>();
        // Both sides die in the same frame, yet the achievement counter rises only to 1.
        foreach (StickmanUpdater side in round.players) side.stickman.health.addHealth(-1000);
        Engine.Wait(1.6f);
        Assert.Equal(1, PlayerPrefs.GetInt("twoplayer5value"));
        // A new controller instance means the next round has loaded.
        Assert.NotSame(round, Object.FindObjectOfType<TwoPlayerSceneController>());
    }

    [Theory]
    [InlineData(4, 1, true)]     // a weapon trial ends on the weapon's offer
    [InlineData(0, 2, false)]    // a character trial on the character's
    public void TrialRoundWearsTheTrialWeaponAndArmorThenShowsItsOffer(int weapon, int armor, bool weaponOffer)
    {
        // trialScene takes a weapon index and an armor index and loads the trial round.
        SceneManager.trialScene(weapon, armor);
        Engine.Flush();
        Engine.Frames(3);
        TrialSceneController trial = Object.FindObjectOfType<TrialSceneController>();
        // The player's object name and arrow prefab name come from the trial armor's ID and the
        // weapon's resourceName.
        Assert.Equal("Stickman_" + ShopArmorList.armors[armor].ID + "(Clone)", trial.player.name);
        Assert.Equal(WeaponPref.weapons[weapon].resourceName + "_Arrow", trial.player.archer.GetComponentInChildren<WeaponGenerator>().arrowPrefab.name);

        trial.player.health.addHealth(-1000);
        Engine.Wait(1.6f);
        Assert.Equal((weaponOffer, !weaponOffer), (trial.weaponGameComplete.gameObject.activeSelf, trial.characterGameComplete.gameObject.activeSelf));
        // Of the first ten weapon slots, a weapon offer lights only the trial weapon and a
        // character offer lights none.
        Assert.Equal(weaponOffer ? new[] { weapon } : new int[0], Enumerable.Range(0, 10).Where(i => trial.weaponGameComplete.weaponsAnimation[i].gameObject.activeSelf));
    }
}
