/*
 * Drives the online lobby, stake choice, pairing, Countdown and Survival matches, gifts, chat and
 * leaderboards through the game's socket layer, checking coins, keys and records in prefs. The
 * constructor clears static rename, initialize, top-player and gift-time state before each test.
 * Lobby opens the lobby from the start screen, Match builds on it to reach a paired match with
 * 12000 coins, and HeadshotKill scores one kill in a match or in the practice scene. Engine time
 * drives pairing and match timers, so waits in seconds stand for those delays.
 */
using System.Linq;
using socketplugin;
using UnityEngine;
using Scenes = UnityEngine.SceneManagement.SceneManager;
using UnityEngine.StandIn;
using Xunit;

public class OnlineTests : GameTest
{
    public OnlineTests()
    {
        // These static flags and lists are set back explicitly before each test.
        OnlineSelectNameController.forceRename = false;
        OnlineInitializeUIController.ForceInitialize = false;
        FOnTopPlayer.setPlayerList(null);
        OnlineGiftPref.resetOnlineGiftTime();
    }

    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    static void Load(string scene, int frames = 2)
    {
        Scenes.LoadScene(scene);
        Engine.Flush();
        Engine.Frames(frames);
    }

    /// The lobby as the start screen's online button opens it; logged in unless name is blank.
    static void Lobby(string name)
    {
        FOnUsername.setUsername(name);
        Load("StartScene");
        Find<StartSceneController>().onlinePlayButton();
        Engine.Flush();
        // 35 frames give the lobby time to open and log in before callers look for its
        // controllers.
        Engine.Frames(35);
    }

    /// From the lobby with 12000 coins into a single-stake match (mode 1 Countdown, 0 Survival):
    /// the server pairs after 5 s, the match starts at most 5 s after that.
    static void Match(byte mode)
    {
        Lobby("Robin");
        // 11500 on top of the lobby balance gives 12000 coins, which BackCancelsTheSearch
        // confirms.
        GamePref.addCoin(11500);
        if (mode == 1) Find<OnlineSelectModeController>().Countdown(); else Find<OnlineSelectModeController>().Survival();
        // The single stake is 1000 coins: pairing leaves 11000.
        Find<OnlineSelectBetController>().singleButton();
        Engine.Flush();
        Engine.Wait(10);
    }

    /// The player shoots (the arrow leaves after the shot's second) and strikes the AI archer's
    /// head; the next archer comes 2 s later.
    static void HeadshotKill()
    {
        InputFeed.Press(400, 400);
        InputFeed.Drag(250, 300);
        // 30 frames with the drag held let the pull start; 70 frames after release cover the
        // shot's second at 60 frames a second.
        Engine.Frames(30);
        InputFeed.Release(250, 300);
        Engine.Frames(70);
        // The last ArrowA arrow found is delivered to the current AI archer's head.
        Contacts.Deliver(Arrow("ArrowA"), Find<AutomaticStickmanController>().archer.archer.transform.Find("Head").gameObject);
        Engine.Wait(2.5f);
    }

    /// <summary>
    /// Last picks among arrows on the named layer: ArrowA for the player, ArrowB for the AI.
    /// </summary>
    static GameObject Arrow(string layer) =>
        Object.FindObjectsOfType<ArrowController>().Last(a => a.gameObject.layer == LayerMask.NameToLayer(layer)).gameObject;

    [Fact]
    public void EntryAsksForANameIgnoringBlanksThenLogsIn()
    {
        Lobby("");
        var selectName = Find<OnlineSelectNameController>();
        // A name of only spaces is refused: the popup stays up and no login starts.
        selectName.inputField.text = "  ";
        selectName.OK();
        Engine.Frames(2);
        Assert.True(selectName.isActiveAndEnabled);
        Assert.False(OnlineCommunicateLoginController.i.inLogin);

        // A real name is stored and logs in, and the lobby shows zero players online.
        selectName.inputField.text = "Robin";
        selectName.OK();
        Engine.Frames(3);
        Assert.Equal("Robin", FOnUsername.getUsername());
        Assert.True(OnlineCommunicateLoginController.i.inLogin);
        Assert.Equal("Players online: 0", Find<OnlineSelectModeController>().countdownNumber.text);

        // A popup opened with a callback that does nothing leaves the stored name as Robin after
        // OK.
        selectName.startPopup(name => { });
        selectName.inputField.text = "Marian";
        selectName.OK();
        Assert.Equal("Robin", FOnUsername.getUsername());
    }

    [Theory]
    [InlineData(500, true, false, "NotEnoughCoin")]
    [InlineData(12000, false, true, "NotEnoughKey")]
    [InlineData(12000, true, true, "Loading")]
    public void BetNeedsCoinsThenAKey(long coins, bool key, bool allin, string expected)
    {
        Lobby("Robin");
        // Adding the difference sets the balance to exactly coins.
        GamePref.addCoin(coins - GamePref.getCoin());
        // Adding minus the current count empties the keys.
        if (!key) PlayLifePref.AddFullKey(-PlayLifePref.GetFullKey());
        Find<OnlineSelectModeController>().Countdown();
        var bet = Find<OnlineSelectBetController>();
        if (allin) bet.allinButton(); else bet.singleButton();
        Engine.Flush();
        Engine.Frames(1);

        switch (expected)
        {
            case "NotEnoughCoin":
                // At 500 coins the single stake's 1000 is out of reach.
                Assert.Equal("Not enough coins!\nYou need 1000 coins to play this match.", Find<OnlineSelectBetNotEnoughCoinController>().Description.text);
                break;
            case "NotEnoughKey":
                Assert.NotNull(Find<NotEnoughKeyPopupController>());
                break;
            default:
                // All-in with a key goes to Loading with the whole 12000 as the stake.
                Assert.Equal("Loading", Scenes.GetActiveScene().name);
                Assert.Equal(12000, OnlineLoadingCommunicate.betCoin);
                break;
        }
    }

    [Fact]
    public void RecordsLeaveDrawsOutOfTheWinRate()
    {
        FOnUserPref.CountdownScore.setWin(2);
        FOnUserPref.SurvivalScore.setWin(1);
        FOnUserPref.SurvivalScore.setLose(1);
        FOnUserPref.CountdownScore.setDraw(4);
        FOnUserPref.SurvivalScore.setBestTime(125.7f);
        Lobby("Robin");
        var record = Find<OnlinePlayerRecordController>();
        // Wins 2 + 1 = 3 and one loss give 3 / 4 = 75%; counting the four draws would give 3 / 8.
        Assert.Equal("75%", record.win_ratio.text);
        Assert.Equal("4", record.draw.text);
        // 125.7 s shows as 02:05, the fraction dropped.
        Assert.Equal("02:05", record.survival_score.text);
    }

    [Fact]
    public void RenameLogsInUnderTheNewName()
    {
        Lobby("Robin");
        Find<OnlineTopPlayerController>().RenameButton();
        Engine.Flush();
        // 35 frames for the rename popup to open, prefilled with the current name.
        Engine.Frames(35);
        var selectName = Find<OnlineSelectNameController>();
        Assert.Equal("Robin", selectName.inputField.text);
        selectName.inputField.text = "Marian";
        selectName.OK();
        // 40 frames cover the new login; the ranking then holds one row under the new name.
        Engine.Frames(40);
        Assert.Equal("Marian", FOnUsername.getUsername());
        Assert.Equal("Marian", socketplugin.ShareNetWork.liranking.Single().name);
    }

    [Fact]
    public void GiftsComeOncePer600SecondsOrAtOnceByVideo()
    {
        Lobby("Robin");
        OnlineGiftController.show();
        var gift = Find<OnlineGiftController>();
        // Collecting at once leaves 500 coins; after 600 s the next collect adds 100 and moves the
        // gift ID to 1.
        gift.CollectButton();
        Assert.Equal(500, GamePref.getCoin());

        Engine.Wait(600);
        gift.CollectButton();
        Assert.Equal(600, GamePref.getCoin());
        Assert.Equal(1, OnlineGiftPref.getGiftID());
        Assert.True(gift.freeCollectButton.gameObject.activeSelf);

        // The video collect adds 200 at once without the wait and moves the ID to 2.
        gift.FreeCollectButton();
        Engine.Frames(2);
        Assert.Equal(800, GamePref.getCoin());
        Assert.Equal(2, OnlineGiftPref.getGiftID());
    }

    [Fact]
    public void PairingTakesTheStakeAndAKeyAndOpensTheMatch()
    {
        Match(1);
        Assert.Equal("Countdown", Scenes.GetActiveScene().name);
        // 12000 less the 1000 single stake.
        Assert.Equal(11000, GamePref.getCoin());
        // A key is spent as well.
        Assert.Equal(4, PlayLifePref.GetFullKey());
        Assert.Equal("Robin <size=42>vs</size> Robin_2", Find<StartMatchController>().text.text);
    }

    /// Each practice kill while waiting counts one; at 4 the bots start to move.
    [Fact]
    public void PracticeKillsRaiseTheBotsDifficulty()
    {
        // The Loading scene alone has practice bots, so no lobby or stake is needed.
        Load("Loading");
        for (int i = 0; i < 3; i++) HeadshotKill();
        Assert.False(Find<AutomaticSpawnController>().isStickmanMove);
        HeadshotKill();
        Assert.True(Find<AutomaticSpawnController>().isStickmanMove);
    }

    [Fact]
    public void BackCancelsTheSearch()
    {
        Lobby("Robin");
        GamePref.addCoin(11500);
        Find<OnlineSelectModeController>().Countdown();
        Find<OnlineSelectBetController>().singleButton();
        Engine.Flush();
        Engine.Frames(2);
        Find<OnlineLoadingSceneController>().backButton();
        Engine.Flush();
        // 6 s is past the 5 s pairing delay, yet no match starts, and the balance is back at
        // 12000.
        Engine.Wait(6);
        Assert.Equal("Select Play Mode", Scenes.GetActiveScene().name);
        Assert.Equal(12000, GamePref.getCoin());
    }

    /// The server ends a Countdown match 184 s after pairing; the opponent has 18 by then.
    [Theory]
    [InlineData(0, "You Lose!", 11000)]
    [InlineData(9, "Draw!", 11950)]
    [InlineData(10, "You Win!", 12900)]
    public void CountdownEndsByTheScoresAndPays(int kills, string title, long coins)
    {
        Match(1);
        // Each headshot kill scores 2, so 9 kills tie the opponent's 18 and 10 beat it.
        for (int i = 0; i < kills; i++) HeadshotKill();
        Engine.Wait(180);
        var gameOver = Find<OnlineCountdownGameOverController>();
        Assert.Equal(title, gameOver.title.text);
        Assert.Equal((2 * kills).ToString(), gameOver.playerScore.text);
        Assert.Equal("18", gameOver.competitorScore.text);
        // From the 11000 left after the stake: a loss pays nothing, a draw returns 950, a win
        // 1900.
        Assert.Equal(coins, GamePref.getCoin());
        Assert.Equal(kills, FOnUserPref.CountdownScore.getKills());
        Assert.Equal(kills, FOnUserPref.CountdownScore.getHeadshots());
        Assert.Equal(2 * kills, FOnUserPref.CountdownScore.getBestScore());
    }

    /// The player falls 1 s before the end; the respawn due after it scores no later kill.
    [Fact]
    public void ARespawnDueAfterTheEndScoresNothing()
    {
        Match(1);
        Engine.Wait(178);
        Contacts.Deliver(Arrow("ArrowB"), Find<OnlineCountdownSceneController>().player.archer.transform.Find("Head").gameObject);
        Engine.Wait(3);
        Assert.NotNull(Find<OnlineCountdownGameOverController>());
        // The AI's death event is fired by hand after the game over; it must add no kill.
        Find<AutomaticSpawnController>().dieEvent.Invoke(Find<AutomaticStickmanController>().archer);
        Assert.Equal(0, FOnUserPref.CountdownScore.getKills());
    }

    [Fact]
    public void SurvivalIsLostWhenThePlayerFalls()
    {
        Match(0);
        // 6 s into the match the AI has fired, so its last ArrowB arrow can be delivered to the
        // player's head.
        Engine.Wait(6);
        Contacts.Deliver(Arrow("ArrowB"), Find<OnlineSurvivalSceneController>().player.archer.transform.Find("Head").gameObject);
        Engine.Frames(3);
        Assert.Equal("You Lose!", Find<OnlineSurvivalGameOverController>().title.text);
        // The 1000 stake is lost and one loss is recorded.
        Assert.Equal(11000, GamePref.getCoin());
        Assert.Equal(1, FOnUserPref.SurvivalScore.getLose());
    }

    [Fact]
    public void SurvivalIsWonWhenTheOpponentFallsAndKeepsTheTime()
    {
        Match(0);
        HeadshotKill();
        // Within 100 s the match ends, and the win pays 1900 as in Countdown.
        Engine.Wait(100);
        var gameOver = Find<OnlineSurvivalGameOverController>();
        Assert.Equal("You Win!", gameOver.title.text);
        Assert.Equal(12900, GamePref.getCoin());
        // The shown time matches the stored best time formatted the same way.
        Assert.Equal(gameOver.time.text, CountdownController.secondsToString(FOnUserPref.SurvivalScore.getBestTime()));
        Assert.Equal(1, FOnUserPref.SurvivalScore.getKills());
    }

    [Fact]
    public void ChatShowsWhatEachSideSends()
    {
        Match(1);
        var chat = Find<OnlineChatController>();
        chat.selectMessage.show();
        // Sending the first preset message shows "Hello" in the player's bubble, and the
        // competitor's bubble shows the same text.
        chat.selectMessage.GetComponentInChildren<OnlineChatSelectMessageItemController>().sendMessage();
        Engine.Frames(3);
        Assert.Equal("Hello", chat.viewPanel.playerBubble.GetComponentsInChildren<OnlineChatViewBubbleController>().Last().content.text);
        Assert.Equal("Hello", chat.viewPanel.competitorBubble.GetComponentsInChildren<OnlineChatViewBubbleController>().Last().content.text);

        chat.selectMessage.show();
        // An emoticon shows as a sprite in the competitor's bubble with its text part hidden.
        chat.selectMessage.GetComponentInChildren<OnlineChatSelectEmoticonItemController>().sendMessage();
        Engine.Frames(3);
        var bubble = chat.viewPanel.competitorBubble.GetComponentsInChildren<OnlineChatViewBubbleController>().Last();
        Assert.Equal("camxuc 1", bubble.emoticon.sprite.name);
        Assert.False(bubble.textBubble.gameObject.activeSelf);
    }

    [Fact]
    public void LeaderboardMarksAndMovesThePlayersRow()
    {
        Match(0);
        Engine.Wait(6);
        Contacts.Deliver(Arrow("ArrowB"), Find<OnlineSurvivalSceneController>().player.archer.transform.Find("Head").gameObject);
        Engine.Frames(3);
        // Home after the loss returns to the lobby, whose ranking then places the player second.
        Find<OnlineSurvivalGameOverController>().homeButton();
        Engine.Flush();
        Engine.Wait(5);
        Assert.Equal(1, FOnTopPlayer.getRanking().playerIndex);
        var rows = Find<OnlineTopPlayerArranger>().GetComponentsInChildren<OnlineTopPlayerItemController>();
        Assert.Equal(new[] { "AnotherPlayer(Clone)", "Player(Clone)" }, rows.Select(r => r.name));
        Assert.Equal(new[] { "Robin_2", "Robin" }, rows.Select(r => r.playerName.text));
        Assert.Equal("2", rows[1].number.text);
        // The player's row is second both by its number text and by its y of -150.
        Assert.Equal(-150, rows[1].rectTransform.anchoredPosition.y);
    }

    [Fact]
    public void AMatchLostToTheConnectionRefundsHalfAndOffersReconnect()
    {
        Match(1);
        // Resetting the server drops the match connection.
        StandInServer.Reset();
        Engine.Wait(21);
        Assert.NotNull(Find<OnlineGameplayReconnectController>());
        // Half the 1000 stake comes back: 11000 + 500.
        Assert.Equal(11500, GamePref.getCoin());

        // Reconnect logs in again and returns to mode selection.
        Find<OnlineReconnectButtonController>().Reconnect();
        Engine.Flush();
        Engine.Frames(35);
        Assert.True(OnlineCommunicateLoginController.i.inLogin);
        Assert.True(Find<OnlineSelectModeController>().isActiveAndEnabled);
    }

    [Fact]
    public void YesterdaysTopFillsOnceFiveRowsArrive()
    {
        Lobby("Robin");
        // Five rows with scores 500 down to 496, so the last item shows 496.
        ShareNetWork.historyranking = Enumerable.Range(0, 5).Select(i => new Ranking { i = i, name = "P" + i, countrycode = "US", score = 500 - i }).ToArray();
        Engine.Wait(2);
        var items = Object.FindObjectsOfType<TopYesterdayItemController>();
        Assert.Equal(new[] { "P0", "P1", "P2", "P3", "P4" }, items.Select(x => x.recorderName.text));
        Assert.Equal("496", items[4].score.text);
    }
}
