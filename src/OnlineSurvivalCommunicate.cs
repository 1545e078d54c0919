/*
 * Connects the local survival match with FOnSurvival. Start builds handlers for incoming events
 * (match start, competitor score, health, items, game over and exit) and passes them to
 * FOnSurvival.StartGame. The player-side delegates and the release action go in by ref, so
 * StartGame can replace them. playerTotalScore, playerHealth and playerItem update the local view
 * where needed and forward through those delegates. playerExit runs at most once, including from
 * OnDestroy, and all view updates go through the static OnlineSurvivalSceneController.instance.
 */
using UnityEngine;
using socketplugin;
using System;

public class OnlineSurvivalCommunicate : MonoBehaviour
{

    /// <summary>
    /// Assigned in Start, so it points to the most recently started instance.
    /// </summary>
    public static OnlineSurvivalCommunicate instance;
    public FOnSurvival.SurvivalStartInformation startInformation;

    public Action<FOnSurvival.PlayerHealthInformation> _playerHealth;
    public Action<FOnSurvival.PlayerItemInformation> _playerEffect;

    /// <summary>
    /// Starts as an empty action, so playerExit can be called even if Start never ran.
    /// </summary>
    Action _playerExit = ()=>{};
    Action<FOnSurvival.PlayerAddScoreInformation> _playerTotalScore;
    [NonSerialized]public FOnSurvival.SurvivalFinishInformation gameOverInfo;

    /// <summary>
    /// Set on the first playerExit call so later calls, such as the one from OnDestroy, do nothing.
    /// </summary>
    bool exit;
    // Use this for initialization
    void Start()
    {
        instance = this;
        // Resets the shared competitor score for the new match; OnlineSurvivalInfomation.i must
        // already exist.
        OnlineSurvivalInfomation.i.competitorScore = 0;

        // Empty placeholder passed by ref to StartGame. Game over, the exit handler and the player
        // exit chain all invoke whatever it holds afterwards.
        Action release = () => {};

        Action<FOnSurvival.SurvivalStartInformation> _startGame = (info)=>{
            startInformation = info;
            OnlineSurvivalSceneController.instance.scoreView.initContent();
        };

        _playerTotalScore = (info)=>{
        };

        Action<FOnSurvival.PlayerAddScoreInformation> _competitorTotalScore = (info)=>{
            // The competitor score only grows: a late 40 after 55 keeps 55. A scoreID of 1 also
            // counts a competitor headshot.
            OnlineSurvivalInfomation.i.competitorScore =  Mathf.Max(OnlineSurvivalInfomation.i.competitorScore,info.score);
            OnlineSurvivalSceneController.instance.scoreView.setCompetitorScore(OnlineSurvivalInfomation.i.competitorScore);
            if(info.scoreID == 1)
            {
                OnlineSurvivalInfomation.i.competitorHeadshot++;
            }
        };

        _playerHealth = (healthInfo) =>
        {

        };

        _playerEffect = (effectType) =>{

        };

        Action<FOnSurvival.SurvivalFinishInformation> _gameOver = (info) =>{
            // A win pays out, a draw refunds and a loss pays nothing here; every finished match
            // counts toward the played achievement.
            if(info.gameOverType.Type == OnlineCommunicateGameplayController.GameOverType.win){
                OnlineLoadingCommunicate.rewardCoin();
            }else if(info.gameOverType.Type == OnlineCommunicateGameplayController.GameOverType.draw){
                OnlineLoadingCommunicate.refundCoin();
            }
            ArchievementList.instance.addPlayMultiplayerModeAchievement(1);

            if(info.gameOverType.Type == OnlineCommunicateGameplayController.GameOverType.win){
                ArchievementList.instance.addWinMultiplayerModeAchievement(1);
                ArchievementList.instance.addWinSurvivalAchievement(1);
            }
            // The single bet is fixed at 1000, so a bet of 5000 or more marks an all-in match.
            if(OnlineLoadingCommunicate.betCoin>=5000){
                ArchievementList.instance.addOnlinePlayAllinAchievement(1);
            }
            // Release runs before the scene switches to its game-over state.
            release.Invoke();
            OnlineSurvivalSceneController.instance.gameOver(info);
        };

        _playerExit = ()=>{
        };

        Action _exitGame = ()=>{
            release.Invoke();
            OnlineSurvivalSceneController.instance.backButton();
        };

        Action<FOnSurvival.PlayerHealthInformation> _competitorHealth = (health) =>{
            OnlineSurvivalSceneController.instance.scoreView.competitorHealth.setHealth(health.currentHealth);
            // Exactly 0 health plays the competitor's death effect.
            if(health.currentHealth == 0){
                OnlineSurvivalSceneController.instance.scoreView.competitorEffects.triggerDie();
            }
        };

        Action<FOnSurvival.PlayerItemInformation> _competitorEffect = (effect) =>{
            OnlineSurvivalSceneController.instance.scoreView.competitorHealth.setHealth(effect.health);
            // Item IDs 0 to 3 map to heal, superdamage, shield and freeze; any other ID only
            // updates the health bar.
            if(effect.itemID == 0){
                OnlineSurvivalSceneController.instance.scoreView.competitorEffects.triggerHealth();
            }else if(effect.itemID == 1){
                OnlineSurvivalSceneController.instance.scoreView.competitorEffects.triggerSuperdamage();
            }else if(effect.itemID == 2){
                OnlineSurvivalSceneController.instance.scoreView.competitorEffects.triggerShield();
            }else if(effect.itemID == 3){
                OnlineSurvivalSceneController.instance.scoreView.competitorEffects.triggerFreeze();
            }
        };

        // The ref arguments may be reassigned inside StartGame, and the fields keep those values
        // for the public methods below.
        FOnSurvival.StartGame(this,
            /*start game*/_startGame,
            /*set player score*/ref _playerTotalScore,
            /*player health*/ref _playerHealth,
            /*player effect*/ref _playerEffect,
            /*competitor score*/_competitorTotalScore,
            /*competitor health*/_competitorHealth,
            /*competitor effect*/_competitorEffect,
            /*gameover*/_gameOver,
            /*player exit*/ref _playerExit,/*exit*/_exitGame,
            /*release*/ref release);

        // Appended after StartGame, so release runs after whatever exit handler StartGame left in
        // place.
        _playerExit += release;
    }

    public void playerExit(){
        if(exit){
            return;
        }
        exit = true;
        _playerExit();
    }

    public void playerTotalScore(int score,byte scoreID)
    {
        _playerTotalScore(new FOnSurvival.PlayerAddScoreInformation(){
            score = score,
            scoreID = scoreID
        });
    }

    public void playerHealth(float health,byte healthChangeType)
    {
        // The local health bar updates before the value is forwarded; exactly 0 health also plays
        // the player's death effect.
        OnlineSurvivalSceneController.instance.scoreView.playerHealth.setHealth(health);
        _playerHealth(new FOnSurvival.PlayerHealthInformation(){
            currentHealth = health,
            healthChangeType = healthChangeType
        });
        if(health == 0){
            OnlineSurvivalSceneController.instance.scoreView.playerEffects.triggerDie();
        }
    }

    public void playerItem(byte itemID,float health)
    {
        _playerEffect(new FOnSurvival.PlayerItemInformation(){
            itemID = itemID,
            health = health
        });
        if(itemID == 0){
            OnlineSurvivalSceneController.instance.scoreView.playerEffects.triggerHealth();
        }else if(itemID == 1){
            OnlineSurvivalSceneController.instance.scoreView.playerEffects.triggerSuperdamage();
        }else if(itemID == 2){
            OnlineSurvivalSceneController.instance.scoreView.playerEffects.triggerShield();
        }else if(itemID == 3){
            OnlineSurvivalSceneController.instance.scoreView.playerEffects.triggerFreeze();
        }
    }

    void OnDestroy()
    {
        // Destroying the object counts as leaving the match unless playerExit already ran.
        playerExit();
    }
}
