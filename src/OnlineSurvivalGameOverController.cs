/*
 * Survival game-over screen. Start may show an interstitial, saves the result statistics to prefs,
 * and then fills the labels from the static game-over info, the match information and the countup
 * view. The buttons replay with the same bet type when it is still affordable, return to mode
 * selection, or share a screenshot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using socketplugin;
using System.IO;
using System;

public class OnlineSurvivalGameOverController : MonoBehaviour
{

    public static float totalCoin = 0;

    public Text notiticationText;
    public Text title;
    public Text time;
    public Text playerName;
    public Text playerScore;
    public Text playerHeadshot;
    public Text competitorName;
    public Text competitorScore;
    public Text competitorHeadshot;
    public Text betCoin;
    public Transform betCoinGameObject;

    // Use this for initialization
    void Start()
    {
        if (!RemoveAdsPref.IsAdRemoved())
        {
            GlobalFunction.showInterstitialAds();
        }
        // Stats are saved before the UI is filled; setValue returns early on an unavailable
        // result, and updatePrefValue counts it as no win, draw or loss.
        updatePrefValue();
        setValue();
    }

    public void setValue()
    {
        FOnSurvival.SurvivalFinishInformation gameOverInfo = OnlineSurvivalSceneController.gameOverInfo;
        OnlineSurvivalInfomation info = OnlineSurvivalSceneController.instance.information;


        if (gameOverInfo.gameOverType.Type == OnlineCommunicateGameplayController.GameOverType.unavailabe)
        {
            return;
        }

        long coinReward = 0;
        if (gameOverInfo.gameOverType.Type == OnlineCommunicateGameplayController.GameOverType.win)
        {
            notiticationText.text = GameLanguage.getText("OnlineSurvivalFinishNotificationWin");
            title.text = GameLanguage.getText("OnlineSurvivalFinishNotificationWin");
            // A win shows the taxed double bet and a draw the taxed bet, e.g. a 1000 bet shows
            // taxedCoin(2000) on a win; a loss shows 0.
            coinReward = OnlineLoadingCommunicate.taxedCoin(OnlineLoadingCommunicate.betCoin * 2);
        }
        else if (gameOverInfo.gameOverType.Type == OnlineCommunicateGameplayController.GameOverType.draw)
        {
            notiticationText.text = GameLanguage.getText("OnlineSurvivalFinishNotificationDraw");
            title.text = GameLanguage.getText("OnlineSurvivalFinishNotificationDraw");
            coinReward = OnlineLoadingCommunicate.taxedCoin(OnlineLoadingCommunicate.betCoin);
        }
        else
        {
            notiticationText.text = GameLanguage.getText("OnlineSurvivalFinishNotificationLose");
            title.text = GameLanguage.getText("OnlineSurvivalFinishNotificationLose");
        }

        // Copies the countup view's displayed text rather than formatting currentTime again.
        time.text = OnlineSurvivalSceneController.instance.countupView.text.text;

        playerName.text = FOnUsername.getUsername();
        playerScore.text = gameOverInfo.gameOverType.PlayerScore.ToString();
        playerHeadshot.text = info.playerHeadshot.ToString();
        competitorName.text = OnlineLoadingCommunicate.pairedInformation.name;
        competitorScore.text = gameOverInfo.gameOverType.CompetitorScore.ToString();
        competitorHeadshot.text = info.competitorHeadshot.ToString();
        betCoin.text = coinReward.ToString();
    }

    public void stopTime()
    {
        Time.timeScale = 0;
    }

    public void updatePrefValue()
    {
        FOnSurvival.SurvivalFinishInformation gameOverInfo = OnlineSurvivalSceneController.gameOverInfo;
        OnlineSurvivalInfomation info = OnlineSurvivalSceneController.instance.information;
        float time = OnlineSurvivalSceneController.instance.countupView.currentTime;
        // NaN becomes 0 before the best-time comparison.
        if (float.IsNaN(time))
        {
            time = 0;
        }
        // Only one counter changes per match; an unavailable result leaves all three alone.
        if (gameOverInfo.gameOverType.Type == OnlineCommunicateGameplayController.GameOverType.draw)
        {
            FOnUserPref.SurvivalScore.setDraw(FOnUserPref.SurvivalScore.getDraw() + 1);
        }
        else if (gameOverInfo.gameOverType.Type == OnlineCommunicateGameplayController.GameOverType.win)
        {
            FOnUserPref.SurvivalScore.setWin(FOnUserPref.SurvivalScore.getWin() + 1);
        }
        else if (gameOverInfo.gameOverType.Type == OnlineCommunicateGameplayController.GameOverType.lose)
        {
            FOnUserPref.SurvivalScore.setLose(FOnUserPref.SurvivalScore.getLose() + 1);
        }

        if (time > FOnUserPref.SurvivalScore.getBestTime())
        {
            FOnUserPref.SurvivalScore.setBestTime(time);
        }

        // The streak grows on a win, resets on a loss and is unchanged by a draw, e.g. three wins
        // then a draw keeps 3.
        if (gameOverInfo.gameOverType.Type == OnlineCommunicateGameplayController.GameOverType.win)
        {
            FOnUserPref.SurvivalScore.setMultiWin(FOnUserPref.SurvivalScore.getMultiWin() + 1);
        }
        else if (gameOverInfo.gameOverType.Type == OnlineCommunicateGameplayController.GameOverType.lose)
        {
            FOnUserPref.SurvivalScore.setMultiWin(0);
        }

        // The best streak is raised only when the current streak exceeds it.
        if (FOnUserPref.SurvivalScore.getMultiWin() > FOnUserPref.SurvivalScore.getBestMultiWin())
        {
            FOnUserPref.SurvivalScore.setBestMultiWin(FOnUserPref.SurvivalScore.getMultiWin());
        }

        //也需要更新非生存模式的
        if (gameOverInfo.gameOverType.Type == OnlineCommunicateGameplayController.GameOverType.win)
        {
            FOnUserPref.setMultiWin(FOnUserPref.getMultiWin() + 1);
        }
        else if (gameOverInfo.gameOverType.Type == OnlineCommunicateGameplayController.GameOverType.lose)
        {
            FOnUserPref.setMultiWin(0);
        }

        // The same best-streak rule applies to the overall multiplayer counters.
        if (FOnUserPref.getMultiWin() > FOnUserPref.getBestMultiWin())
        {
            FOnUserPref.setBestMultiWin(FOnUserPref.getMultiWin());
        }
    }

    public void replayButton()
    {
        int keyNumber = PlayLifePref.GetFullKey();
        long coinNumber = GamePref.getCoin();
        // A previous single bet replays at 1000 when at least 1000 coins remain. A previous all-in
        // needs 5000 and stakes the current balance. Anything else, e.g. an all-in with only 4000
        // coins left, goes back to mode selection.
        if (OnlineLoadingCommunicate.betCoin == 1000 && coinNumber >= 1000)
        {
            // Keys are required only for players who are not VIP members.
            if (keyNumber == 0 && !GamePref.isVipMember.getValue())
            {
                NotEnoughKeyPopupController.ShowPopup();
                return;
            }
            OnlineLoadingCommunicate.betCoin = 1000;
            OnlineSceneManager.loadLoading();
        }
        else if (OnlineLoadingCommunicate.betCoin > 1000 && coinNumber >= 5000)
        {
            if (keyNumber == 0 && !GamePref.isVipMember.getValue())
            {
                NotEnoughKeyPopupController.ShowPopup();
                return;
            }
            OnlineLoadingCommunicate.betCoin = coinNumber;
            OnlineSceneManager.loadLoading();
        }
        else
        {
            OnlineSceneManager.loadSelectMode();
        }
    }

    public void homeButton()
    {
        if (!RemoveAdsPref.IsAdRemoved())
        {
            GlobalFunction.showInterstitialAds();
        }
        OnlineSceneManager.loadSelectMode();
    }

    public void shareButton()
    {
        StartCoroutine(TakeSSAndShare());
    }
    private IEnumerator TakeSSAndShare()
    {
        // Waits until the frame has finished rendering so ReadPixels captures the completed
        // screen.
        yield return new WaitForEndOfFrame();

        Texture2D ss = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        ss.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        ss.Apply();

        string filePath = Path.Combine(Application.temporaryCachePath, "sharedimg.png");
        // The same file name is used each time, so every share overwrites the previous image.
        File.WriteAllBytes(filePath, ss.EncodeToPNG());

        // The texture is destroyed once its PNG bytes are written, so it is not kept in memory.
        Destroy(ss);

        new NativeShare().AddFile(filePath).SetSubject("Stickarchery Master").SetText("Great game, Let play with me!").Share();
    }
}
