/*
 * Logs the player into the online service and then opens the mode-select menu, the top-player
 * list, the player record and the achievement button. If the service already reports a login, the
 * menu opens at once. Otherwise a PlayerInformation is built from local preferences and
 * FOnLogin.Login is called. A 20-second realtime watchdog switches to the lost-connection panel
 * unless loginSuccess deactivates this object first, which stops its coroutines. The release
 * action is whatever cleanup FOnLogin.Login hands back; it is run and reset to a no-op on success,
 * on lost connection and on destroy, so each assigned cleanup runs once.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class OnlineLoginUIController : MonoBehaviour
{
    public OnlineSelectModeController selectModeView;
    public OnlinePlayerRecordController playerRecord;
    public OnlineTopPlayerController topPlayer;
    public Transform achievementButton;

    public static FOnLogin.LoginSuccess successInfo;
    /// <summary>
    /// Kept static so later scenes can read what was sent; the countdown score view takes the
    /// player's hat ID from here.
    /// </summary>
    public static FOnLogin.PlayerInformation loginInformation;

    public Transform LostConnectionView;

    System.Action release = () => { };
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(UniGOFunc.delayCoroutineRealtime(() =>
        {
            lostConnection();
        }, 20));
        if (OnlineCommunicateLoginController.i.inLogin)
        {
            loginSuccess();
        }
        else
        {
            // Wins and losses are pooled across the countdown and survival modes.
            int win =
                FOnUserPref.CountdownScore.getWin() +
                FOnUserPref.SurvivalScore.getWin();
            int lose =
                FOnUserPref.CountdownScore.getLose() +
                FOnUserPref.SurvivalScore.getLose();
            // IndexOf yields -1 if the active weapon is not in WeaponPref.weapons, and a missing
            // armor preference sends hat 0. Win rate is a rounded percentage: 3 wins and 1 loss
            // gives round(300 / 4.0) = 75, and no games gives 0 instead of dividing by zero.
            var information = new FOnLogin.PlayerInformation()
            {
                name = FOnUsername.getUsername(),
                countryCode = FOnUsername.countryID,
                weaponID = WeaponPref.weapons.ToList().IndexOf(WeaponPref.getCurrentActiveWeapon()),
                hatID = PlayerPrefs.GetInt(ShopArmorList.currentArmorKey, 0),
                winRate = (win + lose) == 0 ? 0 : Mathf.RoundToInt(100 * win / (float)(win + lose)),
                winStreak = FOnUserPref.getMultiWin()
            };
            System.Action<FOnLogin.LoginSuccess> success = (successInfo) =>
            {
                Debug.Log("Login Success");
                // The callback may come after this component is destroyed; Unity's null check then
                // stops it from touching the dead object.
                if (this == null)
                {
                    return;
                }
                release();
                release = () => { };
                OnlineLoginUIController.successInfo = successInfo;
                loginSuccess();
            };
            loginInformation = information;
            // Login may assign a cleanup action to release through the ref parameter.
            FOnLogin.Login(this, information, success, ref release);
        }
    }
    public void loginSuccess()
    {
        gameObject.SetActive(false);
        selectModeView.show();
        topPlayer.gameObject.SetActive(true);
        playerRecord.gameObject.SetActive(true);
        achievementButton.gameObject.SetActive(true);
    }

    void lostConnection()
    {
        StopAllCoroutines();
        gameObject.SetActive(false);
        LostConnectionView.gameObject.SetActive(true);
        release();
        release = () => { };
    }

    private void OnDestroy()
    {
        release();
        release = () => { };
    }
}
