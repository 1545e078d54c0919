// Scene table: the online scenes (mode select with login and lobby, matchmaking with its practice
// match, the Countdown and Survival matches) and the popups they instantiate.
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.StandIn.Engine;

public static partial class SceneTable
{
    /// <summary>
    /// Countdown and Survival share one builder that receives their controller, communicate and
    /// game-over types.
    /// </summary>
    static partial void OnlineScenes()
    {
        RegisterScene("Select Play Mode", SelectPlayMode);
        RegisterScene("Loading", Loading);
        RegisterScene("Countdown", () => OnlineMatch(typeof(OnlineCountdownSceneController), typeof(OnlineCountdownCommunicate), typeof(OnlineCountdownGameOverController)));
        RegisterScene("Survival", () => OnlineMatch(typeof(OnlineSurvivalSceneController), typeof(OnlineSurvivalCommunicate), typeof(OnlineSurvivalGameOverController)));
        // The Online Gift popup has 6 item slots.
        PopupPrefab<OnlineGiftController>("Online Gift", gift => SetCount(gift, "items", 6));
        // The reconnect popup's root carries both reconnect components.
        RegisterPrefab("Reconnect Popup", root => { root.AddComponent<OnlineGameplayReconnectController>(); root.AddComponent<OnlineReconnectButtonController>(); });
    }

    static void SelectPlayMode()
    {
        // This is a plain main camera, without the screen placement and size that ScreenCamera
        // gives the match scenes.
        MainCamera();
        var scene = Make("Canvas", typeof(Canvas), typeof(OnlineSelectPlayModeSceneController)).GetComponent<OnlineSelectPlayModeSceneController>();
        Make("Canvas/Coin/Number", typeof(Text));
        Make("Canvas/Coin", typeof(CoinController));
        var gift = Make("Canvas/OnlineGiftButton", typeof(OnlineGiftButtonController)).GetComponent<OnlineGiftButtonController>();
        // The gift button's countdown is a Text with a CountdownController on its own child.
        Set(gift, "countdownPrefab", Make("Canvas/OnlineGiftButton/Countdown", typeof(Text), typeof(CountdownController)).GetComponent<CountdownController>());

        var init = Make("Canvas/Initialize", typeof(OnlineInitializeUIController)).GetComponent<OnlineInitializeUIController>();
        var selectName = Make("Canvas/SelectName", typeof(OnlineSelectNameController)).GetComponent<OnlineSelectNameController>();
        var login = Make("Canvas/Login", typeof(OnlineLoginUIController)).GetComponent<OnlineLoginUIController>();
        var lost = Make("Canvas/LostConnection", typeof(OnlineReconnectButtonController)).transform;
        var mode = Make("Canvas/SelectMode", typeof(OnlineSelectModeController)).GetComponent<OnlineSelectModeController>();
        var bet = Make("Canvas/SelectBet", typeof(OnlineSelectBetController)).GetComponent<OnlineSelectBetController>();
        var notEnough = Make("Canvas/NotEnoughCoin", typeof(Popup), typeof(OnlineSelectBetNotEnoughCoinController)).GetComponent<OnlineSelectBetNotEnoughCoinController>();
        var record = Make("Canvas/PlayerRecord", typeof(OnlinePlayerRecordController)).GetComponent<OnlinePlayerRecordController>();
        var top = Make("Canvas/TopPlayer", typeof(Animator), typeof(OnlineTopPlayerController)).GetComponent<OnlineTopPlayerController>();
        var scroll = Make("Canvas/TopPlayer/Panel/Scroll", typeof(ScrollRect)).GetComponent<ScrollRect>();
        var arranger = Make("Canvas/TopPlayer/Panel/Scroll/Content", typeof(OnlineTopPlayerArranger)).GetComponent<OnlineTopPlayerArranger>();
        var yesterday = Make("Canvas/TopPlayer/Panel/TopYesterday", typeof(TopYesterdayController)).GetComponent<TopYesterdayController>();
        var achievement = Make("Canvas/AchievementButton").transform;
        Make("Canvas/AchievementButton/Guide", typeof(OnlineAchievementGuideController));

        // The views hold references to each other by member name. LostConnection is shared by
        // Initialize and Login, and SelectMode and SelectBet point to each other.
        Set(scene, "initializeView", init);
        Set(scene, "betController", bet);
        Set(init, "selectNameView", selectName);
        Set(init, "loginView", login);
        Set(init, "controller", scene);
        Set(init, "LostConnectionView", lost);
        Set(login, "selectModeView", mode);
        Set(login, "playerRecord", record);
        Set(login, "topPlayer", top);
        Set(login, "achievementButton", achievement);
        Set(login, "LostConnectionView", lost);
        Set(mode, "selectBetView", bet);
        Set(bet, "selectMode", mode);
        Set(bet, "notEnoughCoinPopup", notEnough);
        Set(notEnough, "popup", notEnough.GetComponent<Popup>());
        Set(top, "panel", scroll.transform.parent);
        Set(top, "arranger", arranger);
        // The scroll view scrolls the arranger's own RectTransform.
        Set(scroll, "content", arranger.transform as RectTransform);
        Set(arranger, "space", 100f);
        // All three row-movement curves use the same ease-in-out curve from (0,0) to (1,1).
        arranger.playerMoveCurve = arranger.anotherPlayerMoveDownCurve = arranger.anotherPlayerMoveUpCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
        // The Player and AnotherPlayer rows are the templates the arranger uses.
        Set(arranger, "player", TopPlayerRow("Canvas/TopPlayer/Panel/Scroll/Content/Player"));
        Set(arranger, "anotherPlayer", TopPlayerRow("Canvas/TopPlayer/Panel/Scroll/Content/AnotherPlayer"));
        SetCount(yesterday, "items", 5);

        // Every view listed here starts inactive. That leaves Initialize, the coin and the gift
        // button active, with Initialize as the only view shown.
        foreach (Component c in new Component[] { selectName, login, lost, mode, bet, notEnough, record, top, achievement })
            c.gameObject.SetActive(false);
    }

    static OnlineTopPlayerItemController TopPlayerRow(string path)
    {
        var row = Make(path, typeof(OnlineTopPlayerItemController)).GetComponent<OnlineTopPlayerItemController>();
        // Each row gets a maximum name size of 12, 4 rank indexes and 2 background sprites.
        Set(row, "maxNameSize", 12);
        SetCount(row, "rankIndexs", 4);
        SetCount(row, "backgroundSprite", 2);
        return row;
    }

    /// Matchmaking: the search keeps its own object across the load; a practice match meanwhile.
    static void Loading()
    {
        ScreenCamera();
        // The matchmaking communicator is a root object of its own, outside the Canvas.
        Make("LoadingCommunicate", typeof(OnlineLoadingCommunicate));
        var scene = Rect(Make("Canvas", typeof(Canvas), typeof(OnlineLoadingSceneController)), 960, 540, 1920, 1080).GetComponent<OnlineLoadingSceneController>();
        scene.playerPrefab = MatchPlayer("Canvas/Player", 300, 330).transform;
        // The player's arrow hits call the scene's playerArrowHit. The template is inactive, so
        // the search includes inactive children.
        scene.playerPrefab.GetComponentInChildren<StickmanUpdater>(true).onArrowHit.AddPersistentListener(scene, "playerArrowHit");
        // Each AI death calls addScore with the argument 1.
        MatchSpawner("Canvas/AutomaticSpawn", 1500, 330, false).onAStickmanDie.AddPersistentListener(scene, "addScore", 1);
        // A lost connection calls the scene's serverDisconnected.
        Make("Canvas/ConnectionCheck", typeof(OnlineConnectionCheckController)).GetComponent<OnlineConnectionCheckController>().OnDisconnected.AddPersistentListener(scene, "serverDisconnected");
        Rect(Make("Canvas/Coin", typeof(CoinController)), 1500, 1020, 200, 60);
        Make("Canvas/Coin/Value", typeof(Text));
    }

    /// A Countdown or Survival match, laid out as PlayingScene, with the score view of both
    /// sides, the start banner, the timer, chat and the game-over screen.
    static void OnlineMatch(System.Type controllerType, System.Type communicateType, System.Type gameOverType)
    {
        ScreenCamera();
        // The controller is fetched only as a Component of the type passed in, so its fields are
        // filled by member name through Set.
        var scene = Rect(Make("Canvas", typeof(Canvas), controllerType), 960, 540, 1920, 1080).GetComponent(controllerType);
        GameObject barrier = Rect(Make("Canvas/Barrier", typeof(Animator), typeof(BoxCollider2D)), 960, 500, 40, 400);
        barrier.SetActive(false);
        Set(scene, "barrierPanel", barrier.transform);
        Transform player = MatchPlayer("Canvas/Player", 300, 330).transform;
        Set(scene, "playerPrefab", player);
        // Health changes on the player call the scene's playerHealthChange.
        player.GetComponentInChildren<StickmanUpdater>(true).onHealthChange.AddPersistentListener(scene, "playerHealthChange");
        MatchSpawner("Canvas/AutomaticSpawn", 1500, 330, false).dieEvent.AddPersistentListener(scene, "addScore");
        Rect(Make("Canvas/TwoAutomaticStickman/Flag1"), 1400, 650, 300, 250);
        Rect(Make("Canvas/TwoAutomaticStickman/Flag2"), 1600, 300, 300, 250);
        Rect(Make("Canvas/ScoreBar", typeof(ScoreBarController)), 960, 1020, 200, 60);
        Make("Canvas/ScoreBar/Value", typeof(Text));
        Rect(Make("Canvas/Coin", typeof(CoinController)), 1500, 1020, 200, 60);
        Make("Canvas/Coin/Value", typeof(Text));

        // Unlike PlayingScene, this panel is always on the left at x 80. Its buttons have no
        // ItemPanelFlip and no Button component.
        GameObject panel = Rect(Make("Canvas/ItemPanel", typeof(Animator), typeof(ItemPanelController)), 80, 600, 120, 480);
        string[] items = { "health", "superarrow", "shield", "freeze" }, types = { "health", "superdamage", "shield", "freeze" };
        for (int i = 0; i < 4; i++)
        {
            string item = "Canvas/ItemPanel/" + items[i];
            Rect(Make(item, typeof(Image), typeof(ButtonLurchController), typeof(ItemNumberCountController)), 80, 780 - 120 * i, 100, 100).GetComponent<ItemNumberCountController>().type = types[i];
            ItemButtonParts(item);
        }

        Set(scene, "scoreView", Make("Canvas/ScoreView", typeof(CountdownScoreViewController)).GetComponent<CountdownScoreViewController>());
        GameObject timer = Make("Canvas/Timer", typeof(Text));
        // Countdown gets a timer that counts down from 180. Survival instead gets a count-up timer
        // writing to the same Text, plus a player-loading view.
        if (controllerType == typeof(OnlineCountdownSceneController))
        {
            var countdown = timer.AddComponent<CountdownController>();
            countdown.duration = 180;
            Set(scene, "countdownView", countdown);
        }
        else
        {
            var countup = timer.AddComponent<CountupController>();
            countup.text = timer.GetComponent<Text>();
            Set(scene, "countupView", countup);
            Set(scene, "playerLoading", Make("Canvas/PlayerLoading", typeof(Image), typeof(LoadingController)).GetComponent<LoadingController>());
        }
        // The communicate component is the type passed in for this mode.
        Set(scene, "serverCommunicate", Make("Canvas/ServerCommunicate", communicateType).GetComponent(communicateType));
        GameObject start = Make("Canvas/StartMatch", typeof(Animator), typeof(StartMatchController));
        Set(scene, "startMatch", start.GetComponent<StartMatchController>());
        // The start banner and the game-over menu each start inactive.
        start.SetActive(false);
        GameObject gameOver = Make("Canvas/GameOverMenu", gameOverType);
        Make("Canvas/GameOverMenu/Bonus", typeof(OnlineGameOverBonusButtonController));
        Set(scene, "gameOverMenu", gameOver.GetComponent(gameOverType));
        gameOver.SetActive(false);

        // Chat: the picker of phrases and emoticons, and a bubble over each side.
        var chat = Make("Canvas/Chat", typeof(OnlineChatController), typeof(OnlineChatCommunicate)).GetComponent<OnlineChatController>();
        // The chat controller and its communicator sit on the same object and point to each other.
        chat.serverCommunicate = chat.GetComponent<OnlineChatCommunicate>();
        chat.serverCommunicate.controller = chat;
        chat.selectMessage = Make("Canvas/Chat/SelectMessage", typeof(OnlineChatSelectMessageController)).GetComponent<OnlineChatSelectMessageController>();
        GameObject picker = Make("Canvas/Chat/SelectMessage/Popup", typeof(Popup));
        chat.selectMessage.popup = picker.GetComponent<Popup>();
        // There is one picker item per entry in the message list, and one per emoticon. Each
        // item's messageID is its index in its own list.
        for (int i = 0; i < OnlineChatMessageList.messages.Length; i++)
            Make("Canvas/Chat/SelectMessage/Popup/Message" + i, typeof(OnlineChatSelectMessageItemController)).GetComponent<OnlineChatSelectMessageItemController>().messageID = i;
        for (int i = 0; i < ChatEmoticonList.emos.Length; i++)
            Make("Canvas/Chat/SelectMessage/Popup/Emoticon" + i, typeof(OnlineChatSelectEmoticonItemController)).GetComponent<OnlineChatSelectEmoticonItemController>().messageID = i;
        // The picker popup is hidden once all its items are built.
        picker.SetActive(false);
        chat.viewPanel = Make("Canvas/Chat/ViewPanel", typeof(Animator), typeof(OnlineChatViewPanelController)).GetComponent<OnlineChatViewPanelController>();
        chat.viewPanel.anim = chat.viewPanel.GetComponent<Animator>();
        // The player's bubble sits at x 300, the player's start x. The competitor's bubble sits at
        // x 1620.
        chat.viewPanel.playerBubble = ChatBubbles("Canvas/Chat/ViewPanel/PlayerBubble", 300);
        chat.viewPanel.competitorBubble = ChatBubbles("Canvas/Chat/ViewPanel/CompetitorBubble", 1620);
    }

    static OnlineChatViewBubbleMessageController ChatBubbles(string path, float x)
    {
        var bubbles = Rect(Make(path, typeof(OnlineChatViewBubbleMessageController)), x, 600, 200, 100).GetComponent<OnlineChatViewBubbleMessageController>();
        bubbles.prefabLeft = Make(path + "/Left", typeof(Animator), typeof(OnlineChatViewBubbleController)).GetComponent<OnlineChatViewBubbleController>();
        bubbles.prefabRight = Make(path + "/Right", typeof(Animator), typeof(OnlineChatViewBubbleController)).GetComponent<OnlineChatViewBubbleController>();
        // The left and right bubbles are inactive templates for the bubble controller.
        bubbles.prefabLeft.gameObject.SetActive(false);
        bubbles.prefabRight.gameObject.SetActive(false);
        return bubbles;
    }
}
