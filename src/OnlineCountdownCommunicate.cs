/*
 * Links the countdown match to FOnCountdown in both directions. Start resets the competitor score
 * and builds handlers that push the competitor's score, health and item events into the scene's
 * score view, plus game-over and lost-connection handlers. It hands these to StartGame, together
 * with ref delegates for the player's own events and for release. The public player methods
 * forward local events through those delegates, and the game-over and lost-connection handlers
 * both invoke release.
 */
using UnityEngine;

public class OnlineCountdownCommunicate : MonoBehaviour
{
	public static OnlineCountdownCommunicate instance;
	private System.Action<FOnCountdown.PlayerAddScoreInformation> _playerTotalScore;
	public FOnCountdown.CountdownStartInformation startInformation;
	public System.Action<FOnCountdown.PlayerHealthInformation> _playerHealth;
	public System.Action<FOnCountdown.PlayerItemInformation> _playerEffect;
	/// <summary>
	/// Starts as a no-op, so playerExit called before Start invokes nothing instead of a null
	/// delegate.
	/// </summary>
	private System.Action _playerExit = delegate () { };

	/// <summary>
	/// Guards playerExit, so repeated exit presses invoke the exit delegate only once.
	/// </summary>
	bool exit = false;

	void Start() {
		instance = this;
		// Needs OnlineCountdownInformation.i to exist already. The reset matters because
		// competitor updates keep the larger of the stored and incoming scores.
		OnlineCountdownInformation.i.competitorScore = 0;
		// A captured local: StartGame receives it by ref, so whatever it assigns is what the
		// game-over and lost-connection handlers invoke later.
		System.Action release = delegate () { };

		System.Action<FOnCountdown.CountdownStartInformation> CountdownStart = delegate (FOnCountdown.CountdownStartInformation info) {
			startInformation = info;
			OnlineCountdownSceneController.instance.scoreView.initContent();
		};

		_playerTotalScore = delegate (FOnCountdown.PlayerAddScoreInformation info) {

		};

		System.Action <FOnCountdown.PlayerAddScoreInformation> CompetitorTotalScore = delegate (FOnCountdown.PlayerAddScoreInformation info) {
			// Max keeps the shown score from dropping if a lower total arrives late; for example,
			// a stored 12 and an incoming 9 leaves 12.
			OnlineCountdownInformation.i.competitorScore = Mathf.Max(OnlineCountdownInformation.i.competitorScore, info.score);
			OnlineCountdownSceneController.instance.scoreView.setCompetitorScore(OnlineCountdownInformation.i.competitorScore);

			// scoreID 1 counts as a competitor headshot, which the game-over screen later shows.
			if (info.scoreID == 1) {
				OnlineCountdownInformation.i.competitorHeadshot++;
			}
		};

		_playerHealth = delegate(FOnCountdown.PlayerHealthInformation healthInfo) {

		};

		_playerEffect = delegate(FOnCountdown.PlayerItemInformation effectType) {

		};

		System.Action <FOnCountdown.CountdownFinishInformation> FinalGameOver = delegate (FOnCountdown.CountdownFinishInformation info) {
			// A win rewards coins and a draw refunds them; any other result pays nothing here.
			if (info.gameOverType.Type == OnlineCommunicateGameplayController.GameOverType.win) {
				OnlineLoadingCommunicate.rewardCoin ();
			} else if (info.gameOverType.Type == OnlineCommunicateGameplayController.GameOverType.draw) {
				OnlineLoadingCommunicate.refundCoin ();
			}



			ArchievementList.instance.addPlayMultiplayerModeAchievement(1);
			if (info.gameOverType.Type == OnlineCommunicateGameplayController.GameOverType.win) {
				ArchievementList.instance.addWinMultiplayerModeAchievement(1);
				ArchievementList.instance.addWinCountdownAchievement(1);
			}

			// A bet of 5000 or more counts as an all-in play for the achievement.
			if(OnlineLoadingCommunicate.betCoin>=5000)
			{
				ArchievementList.instance.addOnlinePlayAllinAchievement(1);	
			}

			release.Invoke ();
				OnlineCountdownSceneController.instance.gameOver (info);
		};

		_playerExit = delegate () { };
		System.Action competitorLoseInternet = delegate () {
			release.Invoke ();
			OnlineCountdownSceneController.instance.backButton ();
		};

		System.Action<FOnCountdown.PlayerHealthInformation> CompetitorHealth = delegate (
			FOnCountdown.PlayerHealthInformation health) {
			OnlineCountdownSceneController.instance.scoreView.competitorHealth.setHealth(health.currentHealth);

			// Only health of exactly zero plays the death effect.
			if (health.currentHealth == 0) {
				OnlineCountdownSceneController.instance.scoreView.competitorEffects.triggerDie();
			}
		};
			
		System.Action <FOnCountdown.PlayerItemInformation> CompetitorEffect = delegate (FOnCountdown.PlayerItemInformation effect) {
			OnlineCountdownSceneController.instance.scoreView.competitorHealth.setHealth(effect.health);
			// itemIDs 0 to 3 map to health, superdamage, shield and freeze; any other ID still
			// updates health but plays no effect.
			if (effect.itemID == 0) {
				OnlineCountdownSceneController.instance.scoreView.competitorEffects.triggerHealth();
			} else if (effect.itemID == 1) {
				OnlineCountdownSceneController.instance.scoreView.competitorEffects.triggerSuperdamage();
			} else if (effect.itemID == 2) {
				OnlineCountdownSceneController.instance.scoreView.competitorEffects.triggerShield();
			} else if (effect.itemID == 3) {
				OnlineCountdownSceneController.instance.scoreView.competitorEffects.triggerFreeze();
			}
		};

		FOnCountdown.StartGame (this, CountdownStart, ref _playerTotalScore,
			ref _playerHealth, ref _playerEffect, CompetitorTotalScore, CompetitorHealth, CompetitorEffect,
			FinalGameOver, ref _playerExit, competitorLoseInternet, ref release);
		
		// += keeps whatever exit action StartGame left in _playerExit and runs release after it.
		_playerExit += release;
	}

	public void playerExit() {
		if (exit)
			return;

		exit = true;
		_playerExit.Invoke ();
	}

	/// <summary>
	/// Must not be called before Start, because _playerTotalScore has no default and would be null.
	/// </summary>
	public void playerTotalScore(int score, byte scoreID) {
		_playerTotalScore (new FOnCountdown.PlayerAddScoreInformation {
			score = score,
			scoreID = scoreID
		});
	}

	public void playerHealth(float health, byte healthChangeType) {
		OnlineCountdownSceneController.instance.scoreView.playerHealth.setHealth(health);

		_playerHealth (new FOnCountdown.PlayerHealthInformation () {
			currentHealth = health,
			healthChangeType = healthChangeType
		});

		if (health == 0) {
			OnlineCountdownSceneController.instance.scoreView.playerEffects.triggerDie();
		}
	}

	public void playerItem(byte itemID, float health) {
		_playerEffect (new FOnCountdown.PlayerItemInformation {
			itemID = itemID,
			health = health
		});

		if (itemID == 0) {
			OnlineCountdownSceneController.instance.scoreView.playerEffects.triggerHealth();
		} else if (itemID == 1) {
			OnlineCountdownSceneController.instance.scoreView.playerEffects.triggerSuperdamage();
		} else if (itemID == 2) {
			OnlineCountdownSceneController.instance.scoreView.playerEffects.triggerShield();
		} else if (itemID == 3) {
			OnlineCountdownSceneController.instance.scoreView.playerEffects.triggerFreeze();
		}
	}

	void OnDestroy() {

	}
}
