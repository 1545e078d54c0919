/*
 * Drives the start scene and the screens reached from it. Tests load scenes by name, call
 * controller button handlers directly, and assert on the active scene, on UI text found by
 * hierarchy path and on pref values. The constructor resets the statics that pace start-screen
 * notifications and the banner flag. LoadStart marks today's daily reward and spin reminder as
 * done, so no popup gets in the way, and SelectCharacter and TrialEnds walk through several scenes
 * to reach a given state. Time-based rules such as key refill, cooldowns and daily resets are
 * driven by writing timestamps into prefs or by advancing Engine.Wait.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using Scenes = UnityEngine.SceneManagement.SceneManager;

/// The start screen, settings, lives, achievements, character select and the trial end screens.
public class StartTests : GameTest
{
    /// <summary>
    /// Day strings use the dd/MM/yyyy format that the daily prefs compare against.
    /// </summary>
    static readonly string today = DateTime.Now.ToString("dd/MM/yyyy");

    public StartTests()
    {
        // Pushes the last notification time back, so the first start-screen load in a test is not
        // held up by the rotating-offer wait.
        StartSceneController.lastNotificationTime = -60;
        // Cleared so that any test asserting a visible banner sees it set by the scene itself.
        BannerAdsVisibility.isVisible = false;
        // The field name is passed as a string. Resetting it to -1 restarts the rotating
        // notification sequence for each test.
        typeof(StartScreenNotificationController).GetField("count", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, -1);
    }

    /// A trial scene left without its round keeps the trial armor for the next round.
    public override void Dispose()
    {
        ShopArmorList.setWeaponTrial(-1);
        base.Dispose();
    }

    static void Load(string scene)
    {
        // Flush applies the scene load, and the two frames let the new scene's objects start.
        Scenes.LoadScene(scene);
        Engine.Flush();
        Engine.Frames(2);
    }

    /// The start screen without today's daily reward and spin reminder.
    static void LoadStart()
    {
        // Without these two keys, the first load would show the daily reward or the spin reminder,
        // as the priority cases below show.
        PlayerPrefs.SetString("Firstplay", today);
        PlayerPrefs.SetString("SpinNotification", today);
        Load("StartScene");
    }

    static T One<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    /// <summary>
    /// GameObject.Find sees only active objects. Active is therefore false for inactive as well as
    /// missing objects, and Text throws when its object is inactive.
    /// </summary>
    static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;
    static string ActiveScene => Scenes.GetActiveScene().name;
    static bool Active(string path) => GameObject.Find(path) != null;

    /// Runs the rewarded video the button asked for.
    static void Video(Action button)
    {
        // Three frames let the rewarded video complete and its callback run.
        button();
        Engine.Frames(3);
    }

    [Fact]
    public void StartScreenShowsScoreBannerMusicAndSound()
    {
        PlayerPrefs.SetInt("score", 37);
        // Sound is stored as off and the best score as 37.
        PlayerPrefs.SetInt("sound", 0);
        LoadStart();
        // Turning sound off mutes the background source. After a reload the background volume is
        // back at 1, while the listener stays at 0 from the stored sound pref.
        BackgroundAudioController.i.EnableSound(false);
        Engine.Wait(0.5f);
        Assert.Equal(0f, BackgroundAudioController.i.AudioSource.volume);
        LoadStart();
        Engine.Wait(0.5f);
        Assert.Equal("Best Score: 37", Text("Canvas/SinglePlayer/GameObject/Score"));
        Assert.True(BannerAdsVisibility.isVisible);
        Assert.Equal(1f, BackgroundAudioController.i.AudioSource.volume);
        Assert.Equal(0f, AudioListener.volume);
    }

    [Fact]
    public void RemovedAdsKeepTheBannerHidden()
    {
        PlayerPrefs.SetInt("RemoveAds", 1);
        LoadStart();
        Assert.False(BannerAdsVisibility.isVisible);
    }

    [Theory]
    [InlineData("", "Daily Reward(Clone)")]
    [InlineData("Firstplay", "Spin Notification(Clone)")]
    [InlineData("Firstplay SpinNotification chest0", "Open Chest Popup(Clone)")]
    [InlineData("Firstplay SpinNotification", "Remove Ads Popup(Clone)")]
    public void OnePopupByPriority(string done, string popup)
    {
        // RemoveEmptyEntries makes "" yield no keys, so the first case loads with nothing done.
        // The chest key is stored as a count of 1 and the other keys as today's date.
        foreach (string key in done.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            if (key == "chest0") PlayerPrefs.SetInt(key, 1);
            else PlayerPrefs.SetString(key, today);
        }
        Load("StartScene");
        // Only direct children of Canvas with names ending in "(Clone)" are counted. Exactly one
        // popup may appear, in the order daily reward, spin reminder, owned chest, remove-ads
        // offer.
        var popups = GameObject.Find("Canvas").transform.Cast<Transform>().Where(t => t.name.EndsWith("(Clone)")).Select(t => t.name);
        Assert.Equal(new[] { popup }, popups);
    }

    [Fact]
    public void VipMemberGetsTheVipChestOncePerDay()
    {
        UnityEngine.Purchasing.StoreController.SetPaying(true);
        // Paying is on, so the VIP purchase succeeds before the start screen loads.
        GlobalFunction.PurchaseVIPMember(() => { });
        LoadStart();
        Assert.Same(ShopChestList.VIPChest, One<OpenChestPopupController>().chest);
        // The VIP chest's day is recorded as today, so it is not offered again until the next day.
        Assert.Equal(today, VIPMemberPref.TodayChest.getValue());
        Assert.False(VIPMemberPref.isAvailableVIPChestToday());
    }

    [Fact]
    public void RotatingOfferWaits30SecondsAndReachesTheLastQueueEntry()
    {
        // With ads removed, the remove-ads popup cannot take the slot, and the queued offer shows.
        PlayerPrefs.SetInt("RemoveAds", 1);
        StartScreenNotificationController.SetNotificationQueue(new[] { 1, 5 });
        LoadStart();
        Assert.NotNull(One<DuplicateCoinNotificationController>());
        // After the offer is closed, an immediate reload shows nothing. Only after 31 seconds does
        // the offer return.
        One<DuplicateCoinNotificationController>().CloseButton();
        LoadStart();
        Assert.Null(One<DuplicateCoinNotificationController>());
        Engine.Wait(31);
        LoadStart();
        Assert.NotNull(One<DuplicateCoinNotificationController>());
    }

    [Fact]
    public void StartButtonsOpenTheirScenes()
    {
        LoadStart();
        One<StartSceneController>().playButton();
        Engine.Flush();
        Assert.Equal("Select Character", ActiveScene);
        // The play button sets the single-player flag and the two-player button clears it.
        Assert.True(SelectCharacterController.SinglePlayer);
        LoadStart();
        One<StartSceneController>().twoPlayerButton();
        Engine.Flush();
        Assert.False(SelectCharacterController.SinglePlayer);
        LoadStart();
        One<StartSceneController>().spinButton();
        Engine.Flush();
        Assert.Equal("Spin Reward", ActiveScene);
        LoadStart();
        One<StartSceneController>().onlinePlayButton();
        Engine.Flush();
        Assert.Equal("Select Play Mode", ActiveScene);
    }

    [Fact]
    public void ServerDownShowsTheAlertInsteadOfOnline()
    {
        LoadStart();
        // With status 0 the online button keeps the start scene and opens the alert, and the
        // alert's button removes it.
        FOnStatus.SetServerStatus(0);
        One<StartSceneController>().onlinePlayButton();
        Engine.Flush();
        Assert.Equal("StartScene", ActiveScene);
        One<ServerDisconnectedAlertController>().ButtonClicked();
        Engine.Frames(1);
        Assert.Null(One<ServerDisconnectedAlertController>());
    }

    [Fact]
    public void ShopRateMoreGamesAndRankGoThroughGlobalFunction()
    {
        var lines = new System.Collections.Generic.List<string>();
        // Output is captured. Rate and more games are checked by their logged OpenURL prefixes,
        // and rank by its leaderboard call.
        Engine.Output = lines.Add;
        LoadStart();
        var start = One<StartSceneController>();
        start.shopCoinButton();
        Assert.True(One<ShopCoinController>().Panels[0].gameObject.activeSelf);
        start.rateButton();
        start.moreGameButton();
        start.rankButton();
        Assert.Contains(lines, l => l.StartsWith("Application.OpenURL https://play.google.com/store/apps/details"));
        Assert.Contains(lines, l => l.StartsWith("Application.OpenURL https://play.google.com/store/search"));
        Assert.Contains(lines, l => l.StartsWith("Social.ShowLeaderboardUI"));
    }

    [Fact]
    public void SettingsStoreSoundMusicVibrateAndHand()
    {
        LoadStart();
        // Pressing the Music ON button turns sound off, mutes the listener and shows the OFF
        // state. The Sound button then turns sound back on.
        GameObject.Find("Canvas/Setting/Music/ON").GetComponent<Button>().onClick.Invoke();
        Assert.False(SoundButtonController.isSoundEnable());
        Assert.Equal(0f, AudioListener.volume);
        Assert.True(Active("Canvas/Setting/Music/OFF"));
        GameObject.Find("Canvas/Setting/Sound").GetComponent<Button>().onClick.Invoke();
        Assert.True(SoundButtonController.isSoundEnable());
        Assert.Equal("soundOn", GameObject.Find("Canvas/Setting/Sound").GetComponent<Image>().sprite.name);
        One<VibrateButtonController>().SetVibrate(false);
        Assert.False(VibratePref.IsVibrate());
        Assert.True(Active("Canvas/Setting/Vibrate/OFF"));
        // Pressing HandLeft stores right-hand play and shows the HandRight button.
        GameObject.Find("Canvas/Setting/Control/HandLeft").GetComponent<Button>().onClick.Invoke();
        Assert.False(GamePref.isLeftHand());
        Assert.True(Active("Canvas/Setting/Control/HandRight"));
    }

    [Fact]
    public void ClearPreferencesEmptiesThemReloadsAndQuits()
    {
        PlayerPrefs.SetInt("score", 37);
        LoadStart();
        var start = One<StartSceneController>();
        // Clearing removes the stored score and requests quit. After Flush, a new
        // StartSceneController has replaced the old one, so the scene was reloaded.
        One<ClearPlayerPref>().clearPlayerPref();
        Assert.False(PlayerPrefs.HasKey("score"));
        Assert.True(Engine.QuitRequested);
        Engine.Flush();
        Assert.NotSame(start, One<StartSceneController>());
    }

    [Fact]
    public void RatePromptEveryFifthCallPaysOnceWhenRated()
    {
        LoadStart();
        // The first four calls return false and the fifth shows the prompt.
        for (int i = 0; i < 4; i++) Assert.False(RateMeController.showRateMe());
        Assert.True(RateMeController.showRateMe());
        Engine.Frames(1);
        Assert.Equal("Enjoying the game? Rate us 5 stars and get 500 coins!", One<RateMeController>().Description.text);
        // Rating pays 500 (500 to 1000).
        One<RateMeController>().rate();
        Assert.Equal(1000, GamePref.getCoin());
        // The stored coin string is not the plain balance.
        Assert.NotEqual("1000", PlayerPrefs.GetString(GamePref.coinKey));
        Assert.Null(One<RateMeController>());
        // Once the game is rated, the prompt never returns and pays nothing more.
        for (int i = 0; i < 10; i++) Assert.False(RateMeController.showRateMe());
        Assert.Equal(1000, GamePref.getCoin());
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void RateLaterAsksAgainNeverStops(bool never)
    {
        LoadStart();
        // Five calls bring up the prompt. Later keeps asking within the next five calls, while
        // never marks the game as rated and stops the prompt. Neither choice pays anything.
        for (int i = 0; i < 5; i++) RateMeController.showRateMe();
        if (never) One<RateMeController>().never();
        else One<RateMeController>().later();
        Assert.Null(One<RateMeController>());
        Assert.Equal(never, RateMeController.isRated());
        bool shown = false;
        for (int i = 0; i < 5; i++) shown |= RateMeController.showRateMe();
        Assert.Equal(!never, shown);
        Assert.Equal(500, GamePref.getCoin());
    }

    /// <summary>
    /// Ticks divided by 10,000,000 give seconds since DateTime's epoch. Subtracting secondsAgo
    /// backdates the last refill.
    /// </summary>
    static void SetLastKeyTime(double secondsAgo) =>
        PlayerPrefs.SetString("Life", (DateTime.Now.Ticks / 10000000.0 - secondsAgo).ToString());

    /// <summary>
    /// In the first case, 450 s is one full 300 s period, so 2 keys read as 3 and the stored count
    /// stays 2. In the second, 5000 s would give 16 keys, so the count is capped at 5 and 5 is
    /// written back.
    /// </summary>
    [Theory]
    [InlineData(2, 450, 3, 2)]
    [InlineData(2, 5000, 5, 5)]
    public void KeysRefillOnePer300Seconds(int stored, double secondsAgo, int keys, int storedAfter)
    {
        PlayerPrefs.SetInt("zo", stored);
        SetLastKeyTime(secondsAgo);
        Assert.Equal(keys, PlayLifePref.GetFullKey());
        Assert.Equal(storedAfter, PlayerPrefs.GetInt("zo"));
    }

    [Fact]
    public void SpendingFromFullRestartsTheTimer()
    {
        // Spending one key from a full stock leaves 4 and restarts the refill timer at about 0.
        PlayLifePref.AddFullKey(-1);
        Assert.Equal(4, PlayLifePref.GetFullKey());
        Assert.True(PlayLifePref.getLifeDouble() < 0.01);
    }

    [Fact]
    public void KeyViewCountsDownAndShowsTheRefilledKey()
    {
        PlayerPrefs.SetInt("zo", 0);
        // 0 keys, with the last refill 298 s ago, so the next key is almost due.
        SetLastKeyTime(298);
        LoadStart();
        Assert.Equal("<color=\"#FDDF00\">0</color>/5", Text("Canvas/Key/Count"));
        Assert.Equal("00:01", Text("Canvas/Key/Time/Text"));
        // The refill is measured against DateTime.Now, so real time must pass. Engine.Wait then
        // lets the view refresh, showing 1 key and a new countdown in the fourth minute.
        System.Threading.Thread.Sleep(2100);
        Engine.Wait(3);
        Assert.Equal("<color=\"#FDDF00\">1</color>/5", Text("Canvas/Key/Count"));
        Assert.StartsWith("04:", Text("Canvas/Key/Time/Text"));
    }

    [Theory]
    [InlineData(false, 3)]
    [InlineData(true, 5)]
    public void NotEnoughKeyPopupSellsKeys(bool diamonds, int keys)
    {
        PlayerPrefs.SetInt("zo", 0);
        // The timer is restarted, so no key refills during the test.
        SetLastKeyTime(0);
        LoadStart();
        One<PlayLifeViewController>().ButtonClicked();
        var popup = One<NotEnoughKeyPopupController>();
        if (diamonds)
        {
            // With no diamonds, the purchase only plays a tween on the diamond counter and adds no
            // keys.
            popup.BuyDiamond();
            Engine.Frames(1);
            Assert.NotNull(GameObject.Find("Canvas/Diamond").GetComponent<TweenAction>());
            Assert.Equal(0, PlayLifePref.GetFullKey());
            GamePref.addDiamond(300);
            // 300 diamonds buy the keys and leave 100, so 5 keys cost 200 diamonds. The video path
            // gives 3 keys instead.
            popup.BuyDiamond();
            Assert.Equal(100, GamePref.getDiamond());
        }
        else Video(popup.BuyAds);
        Assert.Equal(keys, PlayLifePref.GetFullKey());
        // The popup closes itself half a second after a successful purchase.
        Engine.Wait(0.5f);
        Assert.Null(One<NotEnoughKeyPopupController>());
    }

    /// <summary>
    /// First throws if no achievement has that script name.
    /// </summary>
    static ArchievementInterface Achievement(string name) =>
        ArchievementList.instance.archievements.First(a => a.scriptName == name).script;

    [Fact]
    public void AchievementCountsToItsTargetAndItsButtonPaysOnce()
    {
        LoadStart();
        Achievement("KillEnemyArchievement50").init();
        // Adding 49 does not reach the target of 50. Adding 1 more returns true once, and further
        // kills return false.
        Assert.False(ArchievementList.instance.addKillEnemyArchievement(49));
        Assert.True(ArchievementList.instance.addKillEnemyArchievement(1));
        Assert.False(ArchievementList.instance.addKillEnemyArchievement(1));
        var button = One<AchievementButtonController>();
        button.UpdateUI();
        Assert.True(button.badge.gameObject.activeSelf);
        var kill50 = Achievement("KillEnemyArchievement50");
        // The second click pays nothing, so the balance is 500 plus one bonus, and the badge is
        // hidden.
        button.ButtonClicked();
        button.ButtonClicked();
        Assert.Equal(500 + kill50.bonusCoins, GamePref.getCoin());
        Assert.True(kill50.isPickedRewardToday());
        Assert.False(button.badge.gameObject.activeSelf);
    }

    [Fact]
    public void AchievementResetsTheNextDay()
    {
        var kill50 = Achievement("KillEnemyArchievement50");
        // A reset date of yesterday makes init clear the progress from 50 to 0.
        kill50.resetRewardToday.setValue(DateTime.Now.AddDays(-1).ToString("dd/MM/yyyy"));
        kill50.pref.setValue(50);
        kill50.init();
        Assert.Equal(0, kill50.pref.getValue());
    }

    [Fact]
    public void RewardedRankReachesItsAchievement()
    {
        // The initialized flag is reset by reflection, so the pref sets itself up again in this
        // test.
        typeof(OnlineTopAchievementPref).GetField("initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        LoadStart();
        var top2 = Achievement("OnlineTopAchievement2");
        top2.init();
        // A rewarded rank of 2 raises the top-2 achievement's progress to 1 and shows the
        // achievement badge.
        OnlineCommunicateLoginController.i.donerewardedrank(2);
        Engine.Frames(2);
        Assert.Equal(1, top2.pref.getValue());
        Assert.True(Active("Canvas/Achievement/badge"));
    }

    [Fact]
    public void FirstPlayPaysOnceAndTheGuideShowsOnce()
    {
        // A plain load, not LoadStart, so the first-play reward and the guide both show.
        Load("StartScene");
        Assert.Equal("+200", Text("Canvas/SinglePlayer/FirstPlay/CoinText"));
        Assert.True(Active("Canvas/Guide/PlayButton"));
        // Collecting adds the first-play 200 (500 to 700). The press and five frames get past the
        // start guide.
        One<DailyRewardController>().CollectButton();
        Assert.Equal(700, GamePref.getCoin());
        InputFeed.Press(960, 540);
        Engine.Frames(5);
        Assert.True(GuidePref.isStartGuided.getValue());
        // On the second load, neither the reward nor the guide appears.
        Load("StartScene");
        Assert.Null(One<DailyRewardController>());
        Assert.False(Active("Canvas/SinglePlayer/FirstPlay"));
        Assert.False(Active("Canvas/Guide/PlayButton"));
        Assert.False(DailyRewardController.isAvailable());
    }

    static SelectCharacterController SelectCharacter(bool single, int centre)
    {
        LoadStart();
        if (single) One<StartSceneController>().playButton();
        else One<StartSceneController>().twoPlayerButton();
        Engine.Flush();
        Engine.Frames(2);
        // The carousel is centred on the requested entry, and 30 frames let it settle before the
        // controller is used.
        One<SelectCharacterScrollController>().SetCenter(centre, 0.15f);
        Engine.Frames(30);
        return SelectCharacterController.i;
    }

    [Fact]
    public void CarouselCentresTheCurrentArmor()
    {
        ShopArmorList.armors[4].pref.buy();
        ShopArmorList.setCurrentArmor(4);
        LoadStart();
        One<StartSceneController>().playButton();
        Engine.Flush();
        Engine.Frames(2);
        // The carousel opens centred on the current armor, and its title label shows that armor.
        Assert.Equal(4, One<SelectCharacterScrollController>().GetMostCenter());
        Assert.Equal("CHEVALIER", Text("Canvas/CharacterView/title"));
    }

    [Fact]
    public void BuyCharacterWithCoinsOrDiamonds()
    {
        var select = SelectCharacter(true, 2);
        // With too few coins the buy plays a tween on the coin counter and changes nothing.
        select.BuyCoin();
        Engine.Frames(1);
        Assert.NotNull(GameObject.Find("Canvas/Coin").GetComponent<TweenAction>());
        Assert.False(ShopArmorList.armors[2].isHasBought());
        // 500 + 10000 = 10500, and buying leaves 1500, so armor 2 costs 9000. It is equipped and
        // the play button appears.
        GamePref.addCoin(10000);
        select.BuyCoin();
        Assert.Equal(1500, GamePref.getCoin());
        Assert.True(ShopArmorList.armors[2].isHasBought());
        Assert.Equal(2, ShopArmorList.getCurrentArmor().index);
        Assert.True(Active("Canvas/CharacterView/playButton"));

        // A duration of 0 moves the carousel to armor 3 without waiting frames.
        One<SelectCharacterScrollController>().SetCenter(3, 0f);
        select.BuyDiamond();
        Assert.False(ShopArmorList.armors[3].isHasBought());
        GamePref.addDiamond(600);
        // 600 diamonds leave 100, so armor 3 costs 500 diamonds.
        select.BuyDiamond();
        Assert.Equal(100, GamePref.getDiamond());
        Assert.True(ShopArmorList.armors[3].isHasBought());
    }

    [Fact]
    public void BuyCharacterWithVideosOrUnpaidPurchase()
    {
        var select = SelectCharacter(true, 2);
        // After 19 videos the counter label reads 19/20 and the armor is still not owned. The
        // twentieth video buys it.
        for (int i = 0; i < 19; i++) Video(select.BuyAds);
        Assert.Equal("(<color=#FFDD18>19</color>/20)", Text("Canvas/CharacterView/videoAdsCount"));
        Assert.False(ShopArmorList.armors[2].isHasBought());
        Video(select.BuyAds);
        Assert.True(ShopArmorList.armors[2].isHasBought());

        One<SelectCharacterScrollController>().SetCenter(1, 0f);
        // An unpaid store purchase changes nothing. The VIP button opens the VIP popup.
        select.BuyPurchase();
        Assert.False(ShopArmorList.armors[1].isHasBought());
        select.VIPButton();
        Assert.NotNull(One<VIPMemberPopupController>());
    }

    [Theory]
    [InlineData(true, "PlayingScene")]
    [InlineData(false, "PlayingSceneRight")]
    public void PlayOpensThePlayingSceneForTheHand(bool leftHand, string scene)
    {
        // Left-hand play opens PlayingScene, and right-hand play opens PlayingSceneRight.
        GamePref.setLeftHand(leftHand);
        SelectCharacter(true, 0).Play();
        Engine.Flush();
        Assert.Equal(scene, ActiveScene);
    }

    [Fact]
    public void TryAfterVideoOpensTheTrialAndBackReturns()
    {
        // After the video, Try opens the trial with armor 5 and weapon 0.
        Video(SelectCharacter(true, 5).Try);
        Engine.Flush();
        Assert.Equal("WeaponTrial", ActiveScene);
        Assert.Equal(0, TrialSceneController.weaponID);
        Assert.Equal(5, TrialSceneController.armorID);
        SelectCharacter(true, 0).BackButton();
        Engine.Flush();
        Assert.Equal("StartScene", ActiveScene);
    }

    [Fact]
    public void TwoPlayersPickLeftThenRight()
    {
        // Both armors are owned, so either can be chosen as a side.
        ShopArmorList.armors[1].pref.buy();
        ShopArmorList.armors[4].pref.buy();
        var select = SelectCharacter(false, 1);
        Assert.Equal(1, ShopArmorList.TwoPlayerArmorLeft.getValue());
        // The first Play records the left armor and moves to select state 1. The second Play
        // records the right armor and loads the two-player scene.
        select.Play();
        Engine.Frames(30);
        Assert.Equal(1, SelectCharacterController.TwoPlayerSelectState);
        One<SelectCharacterScrollController>().SetCenter(4, 0f);
        Engine.Frames(15);
        select.Play();
        Engine.Flush();
        Assert.Equal(4, ShopArmorList.TwoPlayerArmorRight.getValue());
        Assert.Equal(1, ShopArmorList.TwoPlayerArmorLeft.getValue());
        Assert.Equal("TwoPlayer", ActiveScene);
    }

    static void TrialEnds(int weapon, int armor)
    {
        LoadStart();
        // This SceneManager is the game's class, which is why Unity's class is imported under the
        // Scenes alias. Dying ends the round, and two seconds let the end screen appear.
        SceneManager.trialScene(weapon, armor);
        Engine.Flush();
        Engine.Frames(5);
        One<TrialSceneController>().onPlayerDie();
        Engine.Wait(2);
    }

    [Fact]
    public void TrialWeaponIsChargedOnce()
    {
        TrialEnds(3, 0);
        var end = One<TrialGameCompleteController>();
        // With 500 coins the 6000 purchase fails and the trial scene stays open.
        Assert.Equal("6000", end.price.text);
        end.buy();
        Assert.Equal("WeaponTrial", ActiveScene);
        GamePref.addCoin(10000);
        // 10500 pays the 6000 price, and the weapon is owned, active and taken into play.
        end.buy();
        Engine.Flush();
        Assert.Equal("PlayingScene", ActiveScene);
        Assert.True(WeaponPref.weapons[3].isTakeOwn() && WeaponPref.weapons[3].isActive());
        // A second trial of the owned weapon does not charge again: 10500 - 6000 = 4500.
        TrialEnds(3, 0);
        One<TrialGameCompleteController>().buy();
        Assert.Equal(4500, GamePref.getCoin());
    }

    [Fact]
    public void TrialArmorBoughtWithCoins()
    {
        GamePref.addCoin(10000);
        TrialEnds(0, 1);
        // 10500 - 7500 = 3000. The armor is bought, equipped and taken into play.
        One<TrialCharacterGameCompleteController>().buyCoin();
        Engine.Flush();
        Assert.Equal(3000, GamePref.getCoin());
        Assert.Equal(1, ShopArmorList.getCurrentArmor().index);
        Assert.Equal("PlayingScene", ActiveScene);
    }

    [Theory]
    [InlineData(3, 0, 0)]
    [InlineData(0, 1, 3)]
    public void TrialCloseOpensTheShopOnItsTab(int weapon, int armor, int tab)
    {
        // Closing after a weapon trial opens the shop on tab 0, and closing after an armor trial
        // opens it on tab 3.
        TrialEnds(weapon, armor);
        if (weapon > 0) One<TrialGameCompleteController>().close();
        else One<TrialCharacterGameCompleteController>().close();
        Engine.Flush();
        Engine.Frames(1);
        Assert.Equal("StartScene", ActiveScene);
        Assert.True(One<ShopCoinController>().Panels[tab].gameObject.activeSelf);
    }

    [Fact]
    public void MissingLanguageFallsBackToEnglish()
    {
        FieldInfo cache = typeof(GameLanguage).GetField("_gameTexts", BindingFlags.NonPublic | BindingFlags.Static);
        CultureInfo culture = CultureInfo.CurrentUICulture;
        try
        {
            CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
            // The cached texts are cleared so they load again under fr-FR. A key without a French
            // entry must return the English text.
            cache.SetValue(null, null);
            Assert.Equal(SystemLanguage.French, Application.systemLanguage);
            Assert.Equal("Best Score", GameLanguage.getText("SSBestScore"));
        }
        finally
        {
            // The culture is restored and the cache cleared again, so later tests load their texts
            // under the original culture.
            CultureInfo.CurrentUICulture = culture;
            cache.SetValue(null, null);
        }
    }
}
