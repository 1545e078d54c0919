/*
 * Wires a countdown match to the gameplay controller in both directions. The caller's player
 * delegates are extended so that raising them sends score, hit and item updates to the server.
 * Competitor updates and the game-over result arrive as OCAction listeners, which build the info
 * objects and call the caller's handlers. One shared releaseConnection closure removes all four
 * listeners, and it runs after game over, on player exit and on release.
 */
using System;
using UnityEngine;

public static class FOnCountdown {
    public class PlayerAddScoreInformation { public int score; public byte scoreID; }
    public class PlayerItemInformation { public byte itemID; public float health; }
    public class PlayerHealthInformation { public float currentHealth;  public byte healthChangeType; }
    public class CountdownStartInformation { public float latency; }
    public class CountdownFinishInformation { public OnlineCommunicateGameplayController.GameOverInformation gameOverType; }

    public static void StartGame(object receiveObject,
        Action<CountdownStartInformation> onStart,
        ref Action<PlayerAddScoreInformation> playerTotalScore,
        ref Action<PlayerHealthInformation> playerHealth,
        ref Action<PlayerItemInformation> playerItem,
        Action<PlayerAddScoreInformation> competitorTotalScore,
        Action<PlayerHealthInformation> competitorHealth,
        Action<PlayerItemInformation> competitorItem,
        Action<CountdownFinishInformation> onFinish,
        ref Action playerExit,
        Action competitorExit,
        ref Action release) {

        // Seconds elapsed since the pairing time was recorded, clamped so it is never negative.
        float baseLagTime = Mathf.Max(Time.realtimeSinceStartup - OnlineLoadingCommunicate.pairedInformation.pairedRealTime, 0f);
        // Start latency is the pairing lag plus the time since pairing, minus the standard scene
        // load delay, clamped at zero. For example, a lag of 0.3, 2 seconds since pairing and a
        // delay of 1.5 give 0.8, while a delay of 3 gives 0.
        onStart(new CountdownStartInformation() { latency = Mathf.Max((float)OnlineLoadingCommunicate.pairedInformation.lagTime + baseLagTime - OnlineLoadingCommunicate.loadSceneDelayStandardTime, 0f) });

        // Using += keeps any handlers the caller already attached, and each raise then also sends
        // the value to the server.
        playerTotalScore += (PlayerAddScoreInformation info) => {
            OnlineCommunicateGameplayController.i.PutScore(info.score, info.scoreID);
        };
        playerHealth += (PlayerHealthInformation info) => {
            OnlineCommunicateGameplayController.i.Behit(info.healthChangeType, info.currentHealth);
        };
        playerItem += (PlayerItemInformation info) => {
            OnlineCommunicateGameplayController.i.Usingitem(info.itemID, info.health);
        };

        // Each listener stores receiveObject as its obj, so it forwards only while that object is
        // non-null.
        var receiveScore = new OCAction<int, byte>() { obj = receiveObject, action = (int score, byte scoreID) => competitorTotalScore(new PlayerAddScoreInformation() { score = score, scoreID = scoreID }) };
        OnlineCommunicateGameplayController.i.onDoneGetScore.Add(receiveScore);

        var receiveEnemyBeHit = new OCAction<double, byte>() { obj = receiveObject, action = (double health, byte damageType) => competitorHealth(new PlayerHealthInformation() { currentHealth = (float)health, healthChangeType = damageType }) };
        OnlineCommunicateGameplayController.i.onDoneBeHit.Add(receiveEnemyBeHit);

        var receiveEnemyUseItem = new OCAction<byte, double>() { obj = receiveObject, action = (byte itemID, double health) => competitorItem(new PlayerItemInformation() { itemID = itemID, health = (float)health }) };
        OnlineCommunicateGameplayController.i.onDoneUsingItemSupportEnemy.Add(receiveEnemyUseItem);

        var receiveFinish = new OCAction<OnlineCommunicateGameplayController.GameOverInformation>() { obj = receiveObject, action = (OnlineCommunicateGameplayController.GameOverInformation gameOverType) => onFinish(new CountdownFinishInformation() { gameOverType = gameOverType }) };
        OnlineCommunicateGameplayController.i.onGameOver.Add(receiveFinish);

        Action releaseConnection = () => {
            OnlineCommunicateGameplayController.i.onDoneGetScore.Remove(receiveScore);
            OnlineCommunicateGameplayController.i.onDoneBeHit.Remove(receiveEnemyBeHit);
            OnlineCommunicateGameplayController.i.onDoneUsingItemSupportEnemy.Remove(receiveEnemyUseItem);
            OnlineCommunicateGameplayController.i.onGameOver.Remove(receiveFinish);
        };

        // This is appended after onFinish, so the caller's finish handler runs before the
        // listeners are removed. Removing them during dispatch works because the controller
        // iterates a copied array.
        receiveFinish.action += (OnlineCommunicateGameplayController.GameOverInformation gameOverType) => releaseConnection();

        // releaseConnection may run more than once, since List.Remove of a listener that is no
        // longer present just returns false.
        playerExit += () => releaseConnection();
        release += () => releaseConnection();
        
    }
}
