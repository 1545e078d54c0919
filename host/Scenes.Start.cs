// Scene table: the start screen, character select and the spin scene, and the prefabs their jobs
// instantiate.
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.StandIn.Engine;

public static partial class SceneTable
{
    /// <summary>
    /// Registers the start, character select and spin scenes by name, along with the prefabs of the
    /// popups shown from them.
    /// </summary>
    static partial void StartScenes()
    {
        RegisterScene("StartScene", StartScene);
        RegisterScene("Select Character", SelectCharacter);
        RegisterScene("Spin Reward", SpinReward);

        PopupPrefab<DailyRewardController>("Daily Reward");
        PopupPrefab<SpinNotificationController>("Spin Notification");
        PopupPrefab<SalePopupController>("Sale Popup");
        PopupPrefab<BuyArmorNotificationController>("Buy Armor Notification");
        PopupPrefab<CharacterFreeTrialController>("Character Free Trial");
        PopupPrefab<DuplicateCoinNotificationController>("Duplicate Coin Notification");
        // Sets the alert's time to 30 after its Popup is wired.
        PopupPrefab<ServerDisconnectedAlertController>("Server Disconnected Alert", alert => alert.time = 30);
        // Rate Me is only a Popup, with no controller.
        RegisterPrefab("Rate Me", root => root.AddComponent<Popup>());
    }

    /// A popup prefab whose controller's popup is the root's own Popup.
    static void PopupPrefab<T>(string path, System.Action<T> values = null) where T : Component
    {
        // The values callback runs last, after the popup field is set, so it can change anything
        // the builder set; a null callback is skipped.
        RegisterPrefab(path, root =>
        {
            T controller = root.AddComponent<T>();
            Set(controller, "popup", root.AddComponent<Popup>());
            values?.Invoke(controller);
        });
    }

    static void StartScene()
    {
        MainCamera();
        Make("Ads", typeof(ShowAds));
        Make("Canvas", typeof(Canvas), typeof(StartSceneController));
        // The logo is given its animation keys: "start" first, then "loop".
        var logo = Make("Canvas/Logo", typeof(StartScreenLogoAnimationController)).GetComponent<StartScreenLogoAnimationController>();
        logo.StartKey = "start";
        logo.LoopKey = "loop";
        Make("Canvas/SinglePlayer/GameObject/Score", typeof(Text));
        Make("Canvas/SinglePlayer/FirstPlay", typeof(FirstPlayButtonController));
        Make("Canvas/Coin/Number", typeof(Text));
        Make("Canvas/Coin", typeof(CoinController));
        Make("Canvas/Diamond/Number", typeof(Text));
        Make("Canvas/Diamond", typeof(DiamondController));
        Make("Canvas/Achievement", typeof(AchievementButtonController));
        Make("Canvas/VIP", typeof(VIPMemberButtonController));

        // The key view and its countdown hold references to each other: countdown on one side and
        // Controller on the other.
        var keys = Make("Canvas/Key", typeof(PlayLifeViewController)).GetComponent<PlayLifeViewController>();
        var time = Make("Canvas/Key/Time", typeof(PlayLifeViewCountdownController)).GetComponent<PlayLifeViewCountdownController>();
        keys.countdown = time;
        // Texts holds a single count text.
        keys.Texts = new[] { Make("Canvas/Key/Count", typeof(Text)).GetComponent<Text>() };
        time.Controller = keys;
        // The time text carries both a Text and a Popup, so the countdown can write the time and
        // also show or hide it.
        var timeText = Make("Canvas/Key/Time/Text", typeof(Text), typeof(Popup));
        time.timeCount = timeText.GetComponent<Text>();
        // Persistent listeners call the Popup's show and hide methods when TimeCountShow and
        // TimeCountHide are raised.
        time.TimeCountShow.AddPersistentListener(timeText.GetComponent<Popup>(), "show");
        time.TimeCountHide.AddPersistentListener(timeText.GetComponent<Popup>(), "hide");

        var guide = Make("Canvas/Guide/PlayButton", typeof(PlayButtonGuideController));
        Make("Canvas/Guide", typeof(StartMenuGuideController)).GetComponent<StartMenuGuideController>().playButtonGuide = guide.GetComponent<PlayButtonGuideController>();
        // The guide is deactivated only after its reference has been handed to the start menu
        // guide, so it starts hidden but can still be reached.
        guide.SetActive(false);

        // Each setting gets its own ON/OFF buttons or objects before its controller is added on
        // the parent path.
        Make("Canvas/Setting/Sound", typeof(Image), typeof(Button), typeof(SoundButtonController));
        Make("Canvas/Setting/Music/ON", typeof(Button));
        Make("Canvas/Setting/Music/OFF", typeof(Button));
        Make("Canvas/Setting/Music", typeof(SettingMusicButton));
        Make("Canvas/Setting/Control/HandLeft", typeof(Button));
        Make("Canvas/Setting/Control/HandRight", typeof(Button));
        Make("Canvas/Setting/Control", typeof(SettingControlButton));
        Make("Canvas/Setting/Vibrate/ON");
        Make("Canvas/Setting/Vibrate/OFF");
        Make("Canvas/Setting/Vibrate", typeof(VibrateButtonController));
        Make("Canvas/Setting/Clear", typeof(ClearPlayerPref));
    }

    static void SelectCharacter()
    {
        MainCamera();
        var select = Make("Canvas", typeof(Canvas), typeof(SelectCharacterController)).GetComponent<SelectCharacterController>();
        Make("Canvas/Coin/Number", typeof(Text));
        Make("Canvas/Coin", typeof(CoinController));
        Make("Canvas/Diamond/Number", typeof(Text));
        Make("Canvas/Diamond", typeof(DiamondController));

        // The scroll controller is attached next to a ScrollRect and is given that ScrollRect as
        // its ScrollPanel.
        var scroll = Make("Canvas/Scroll", typeof(ScrollRect), typeof(SelectCharacterScrollController)).GetComponent<SelectCharacterScrollController>();
        select.ScrollView = scroll;
        scroll.ScrollPanel = scroll.GetComponent<ScrollRect>();
        // StopVelocity is set to 50.
        scroll.StopVelocity = 50f;
        scroll.CenterPosition = Make("Canvas/Scroll/Center").transform;
        scroll.CharacterBoard = Make("Canvas/Scroll/Board").transform as RectTransform;
        scroll.CharacterView = Make("Canvas/CharacterView", typeof(CharacterViewController)).GetComponent<CharacterViewController>();
        // One item per armor, in armor order, spread along the board.
        scroll.Characters = new System.Collections.Generic.List<ScrollCharacterItemController>();
        // Eleven items are made, matching the eleven armor cards in the shop.
        for (int i = 0; i < 11; i++)
        {
            // Border On is made under each item's path.
            Make("Canvas/Scroll/Board/Character " + i + "/Border On");
            GameObject item = Make("Canvas/Scroll/Board/Character " + i, typeof(Animator), typeof(ScrollCharacterItemController));
            // Items are spaced 250 units apart along the board; for example, Character 3 sits at x
            // = 750.
            item.transform.localPosition = new Vector3(i * 250, 0, 0);
            item.GetComponent<ScrollCharacterItemController>().anim = item.GetComponent<Animator>();
            scroll.Characters.Add(item.GetComponent<ScrollCharacterItemController>());
        }
    }

    /// <summary>
    /// The spin scene gets only a camera and an empty canvas.
    /// </summary>
    static void SpinReward()
    {
        MainCamera();
        Make("Canvas", typeof(Canvas));
    }
}
