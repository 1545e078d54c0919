/*
 * Runs the online mode-selection scene. It shows the initialization view on Awake, opens at most
 * one startup popup in priority order on Start, and routes the back and reconnect buttons.
 */
using UnityEngine;
using socketplugin;
using UnityEngine.UI;
using Firebase.RemoteConfig;
using Facebook.Unity;

public class OnlineSelectPlayModeSceneController : MonoBehaviour
{

    public OnlineInitializeUIController initializeView;
    public OnlineSelectBetController betController;

    void Awake()
    {
        initializeView.gameObject.SetActive(true);
    }

    void Start()
    {
        // Restores normal speed, since the survival game-over screen's stopTime can set the time
        // scale to 0.
        Time.timeScale = 1;

        if (DailyRewardController.isAvailable())
        {
            DailyRewardController.ShowDailyReward();
        }
        else if (SpinNotificationController.isAvailable())
        {
            SpinNotificationController.show();
        }
        else if (OpenChestPopupController.IsAvailable())
        {
            OpenChestPopupController.OpenChest(null);
        }
        else if ((Time.unscaledTime - StartSceneController.lastNotificationTime) > 30f)
        {
            StartScreenNotificationController.ShowNotification();

            StartSceneController.lastNotificationTime = Time.unscaledTime;
        }
    }

    public void backButton()
    {
        // Back first closes an open bet panel; only from the mode panel does it log out and return
        // to the main menu.
        if (betController.gameObject.activeInHierarchy)
        {
            betController.backButton();
        }
        else
        {
            OnlineCommunicateLoginController.i.LogOut();
            SceneManager.startMenu();
        }
    }

    public void Reconnect()
    {
        // The flag is set before logout and reload, so it is already in place when the reloaded
        // scene starts.
        OnlineInitializeUIController.ForceInitialize=true;
        OnlineCommunicateLoginController.i.LogOut();
        OnlineSceneManager.loadSelectMode();
    }
}
