/*
 * Shows and records the result of a countdown match. Start may play an interstitial ad unless ads
 * were removed. It then has updatePrefValue store result counts, best score and win streaks, and
 * has setValue fill the texts from the static gameOverInfo and the scene's
 * OnlineCountdownInformation. The buttons replay at a bet chosen from the current balance, return
 * to mode select, or share a screenshot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class OnlineCountdownGameOverController : MonoBehaviour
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

	void Start ()
    {
        if(!RemoveAdsPref.IsAdRemoved())
        {
            GlobalFunction.showInterstitialAds();
        }

        updatePrefValue();
        setValue();
	}

	public void setValue() {
		FOnCountdown.CountdownFinishInformation info = OnlineCountdownSceneController.gameOverInfo;
		OnlineCountdownInformation numberInformation = OnlineCountdownSceneController.instance.information;

		// An unavailabe result leaves every text as it is in the scene.
		if (info.gameOverType.Type == OnlineCommunicateGameplayController.GameOverType.unavailabe) {
		} else {
			long coin = 0;
			if (info.gameOverType.Type == OnlineCommunicateGameplayController.GameOverType.draw) {
				title.text = GameLanguage.getText("OnlineSurvivalFinishNotificationDraw");
				// The coin figure is taxedCoin of the bet for a draw and of twice the bet for a
				// win, so a 1000 bet win passes 2000; a loss shows 0.
				coin = OnlineLoadingCommunicate.taxedCoin (OnlineLoadingCommunicate.betCoin);
			} else if (info.gameOverType.Type == OnlineCommunicateGameplayController.GameOverType.win) {
				title.text = GameLanguage.getText("OnlineSurvivalFinishNotificationWin");
				coin = OnlineLoadingCommunicate.taxedCoin (OnlineLoadingCommunicate.betCoin*2);
			} else {
				title.text = GameLanguage.getText("OnlineSurvivalFinishNotificationLose");
			}
			notiticationText.text = GameLanguage.getText("OnlineCountdownTimeOut");


			time.text = CountdownController.secondsToString (OnlineCountdownSceneController.instance.countdownView.duration);
			playerName.text = FOnUsername.getUsername ();
			playerScore.text = info.gameOverType.PlayerScore.ToString ();
			playerHeadshot.text = numberInformation.playerHeadshot.ToString ();

			competitorName.text = OnlineLoadingCommunicate.pairedInformation.name;
			competitorScore.text = info.gameOverType.CompetitorScore.ToString ();
			competitorHeadshot.text = numberInformation.competitorHeadshot.ToString ();
			betCoin.text = coin.ToString ();
		}
	}

	public void stopTime() {
		// Sets Unity's global time scale to zero, freezing scaled time for all scripts until
		// something raises it again.
		Time.timeScale = 0;
	}

	public void updatePrefValue() {
		FOnCountdown.CountdownFinishInformation info  = OnlineCountdownSceneController.gameOverInfo;
		OnlineCountdownInformation numberInformation = OnlineCountdownSceneController.instance.information;

		if (info.gameOverType.Type == OnlineCommunicateGameplayController.GameOverType.draw) {
			FOnUserPref.CountdownScore.setDraw (FOnUserPref.CountdownScore.getDraw () + 1);
		} else if (info.gameOverType.Type == OnlineCommunicateGameplayController.GameOverType.win) {
			FOnUserPref.CountdownScore.setWin (FOnUserPref.CountdownScore.getWin () + 1);
		} else if (info.gameOverType.Type == OnlineCommunicateGameplayController.GameOverType.lose) {
			FOnUserPref.CountdownScore.setLose (FOnUserPref.CountdownScore.getLose () + 1);
		}

		// The best score compares numberInformation.playerScore, not the PlayerScore from
		// gameOverInfo that setValue displays.
		if (numberInformation.playerScore > FOnUserPref.CountdownScore.getBestScore ()) {
			FOnUserPref.CountdownScore.setBestScore (numberInformation.playerScore);
		}

		// A win extends the streak, a loss resets it to 0, and a draw leaves it unchanged; for
		// example, 3 stays 3 after a draw and then becomes 0 after a loss. The best streak is
		// raised afterwards.
		if (info.gameOverType.Type == OnlineCommunicateGameplayController.GameOverType.win) {
			FOnUserPref.CountdownScore.setMultiWin (FOnUserPref.CountdownScore.getMultiWin () + 1);
		} else if (info.gameOverType.Type == OnlineCommunicateGameplayController.GameOverType.lose) {
			FOnUserPref.CountdownScore.setMultiWin (0);
		}

		if (FOnUserPref.CountdownScore.getMultiWin () > FOnUserPref.CountdownScore.getBestMultiWin ()) {
			FOnUserPref.CountdownScore.setBestMultiWin (FOnUserPref.CountdownScore.getMultiWin ());
		}

		// The same streak rules apply to a second, general multiplayer counter.
		if (info.gameOverType.Type == OnlineCommunicateGameplayController.GameOverType.win) {
			FOnUserPref.setMultiWin (FOnUserPref.getMultiWin () + 1);
		} else if (info.gameOverType.Type == OnlineCommunicateGameplayController.GameOverType.lose) {
			FOnUserPref.setMultiWin (0);
		}

		if (FOnUserPref.getMultiWin () > FOnUserPref.getBestMultiWin ()) {
			FOnUserPref.setBestMultiWin (FOnUserPref.getMultiWin ());
		}
	}

	/// <summary>
	/// A bet of exactly 1000 replays at 1000 when the balance covers it. A larger bet replays only
	/// with at least 5000 coins and then stakes the whole balance, so a 5000 bet with 7200 coins
	/// becomes 7200. Anything else, such as a 1000 bet with 800 coins, returns to mode select.
	/// </summary>
	public void replayButton()
	{
		int keyCount = PlayLifePref.GetFullKey();
		long coinCount = GamePref.getCoin();

		if (OnlineLoadingCommunicate.betCoin == 1000 && coinCount >= 1000)
		{
			// With zero keys and no VIP, the popup shows and no scene loads.
			if (keyCount == 0 && GamePref.isVipMember.getValue() == false)
			{
				NotEnoughKeyPopupController.ShowPopup();
				return;
			}
			OnlineLoadingCommunicate.betCoin = 1000;
			OnlineSceneManager.loadLoading();
		}
		else if (OnlineLoadingCommunicate.betCoin > 1000 && coinCount >= 5000)
		{
			if (keyCount == 0 && GamePref.isVipMember.getValue() == false)
			{
				NotEnoughKeyPopupController.ShowPopup();
				return;
			}

			OnlineLoadingCommunicate.betCoin = coinCount;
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
		// ReadPixels must run after rendering finishes; otherwise it captures an incomplete frame.
		yield return new WaitForEndOfFrame();

		Texture2D ss = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		ss.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		ss.Apply();
		// The file name is fixed, so each share overwrites the previous image in the temporary
		// cache.
		string filePath = Path.Combine(Application.temporaryCachePath, "sharedimg.png");
		File.WriteAllBytes(filePath, ss.EncodeToPNG());
		// Frees the texture once its PNG bytes are on disk.
		Destroy(ss);

		new NativeShare().AddFile(filePath)
			.SetSubject("Stickarchery Master").SetText("Great game, Let play with me!")
			.Share();
	}
}
