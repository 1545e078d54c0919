using System.Linq;
using UnityEngine;
using Scenes = UnityEngine.SceneManagement.SceneManager;
using UnityEngine.StandIn;
using Xunit;

public class OnlineTests : GameTest
{
    public OnlineTests()
    {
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
        Engine.Frames(35);
    }

    [Fact]
    public void EntryAsksForANameIgnoringBlanksThenLogsIn()
    {
        Lobby("");
        var selectName = Find<OnlineSelectNameController>();
        selectName.inputField.text = "  ";
        selectName.OK();
        Engine.Frames(2);
        Assert.True(selectName.isActiveAndEnabled);
        Assert.False(OnlineCommunicateLoginController.i.inLogin);

        selectName.inputField.text = "Robin";
        selectName.OK();
        Engine.Frames(3);
        Assert.Equal("Robin", FOnUsername.getUsername());
        Assert.True(OnlineCommunicateLoginController.i.inLogin);
        Assert.Equal("Players online: 0", Find<OnlineSelectModeController>().countdownNumber.text);
    }

    [Theory]
    [InlineData(500, true, false, "NotEnoughCoin")]
    [InlineData(12000, false, true, "NotEnoughKey")]
    [InlineData(12000, true, true, "Loading")]
    public void BetNeedsCoinsThenAKey(long coins, bool key, bool allin, string expected)
    {
        Lobby("Robin");
        GamePref.addCoin(coins - GamePref.getCoin());
        if (!key) PlayLifePref.AddFullKey(-PlayLifePref.GetFullKey());
        Find<OnlineSelectModeController>().Countdown();
        var bet = Find<OnlineSelectBetController>();
        if (allin) bet.allinButton(); else bet.singleButton();
        Engine.Flush();
        Engine.Frames(1);

        switch (expected)
        {
            case "NotEnoughCoin":
                Assert.Equal("Not enough coins!\nYou need 1000 coins to play this match.", Find<OnlineSelectBetNotEnoughCoinController>().Description.text);
                break;
            case "NotEnoughKey":
                Assert.NotNull(Find<NotEnoughKeyPopupController>());
                break;
            default:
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
        Assert.Equal("75%", record.win_ratio.text);
        Assert.Equal("4", record.draw.text);
        Assert.Equal("02:05", record.survival_score.text);
    }

    [Fact]
    public void RenameLogsInUnderTheNewName()
    {
        Lobby("Robin");
        Find<OnlineTopPlayerController>().RenameButton();
        Engine.Flush();
        Engine.Frames(35);
        var selectName = Find<OnlineSelectNameController>();
        Assert.Equal("Robin", selectName.inputField.text);
        selectName.inputField.text = "Marian";
        selectName.OK();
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
        gift.CollectButton();
        Assert.Equal(500, GamePref.getCoin());

        Engine.Wait(600);
        gift.CollectButton();
        Assert.Equal(600, GamePref.getCoin());
        Assert.Equal(1, OnlineGiftPref.getGiftID());
        Assert.True(gift.freeCollectButton.gameObject.activeSelf);

        gift.FreeCollectButton();
        Engine.Frames(2);
        Assert.Equal(800, GamePref.getCoin());
        Assert.Equal(2, OnlineGiftPref.getGiftID());
    }
}
