/*
 * Singleton bridge between the socket plugin's gameplay messages and the game. Outgoing calls send
 * score, item, hit and chat data to the server, tagged with this device's id. Each incoming
 * listener callback marks the connection alive, then queues a dispatch that Update runs later; the
 * dispatch calls every registered OCAction in the matching list. Game-over results are first
 * converted into GameOverInformation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using socketplugin;

public class OnlineCommunicateGameplayController : MonoBehaviour, getscoreListener, usingitemsupportenemyListener, behitListener, gameoverListener, unavailabletableListener, chatListener {
    static OnlineCommunicateGameplayController _i = null;
    /// <summary>
    /// First access creates a persistent GameObject carrying this component. It then registers that
    /// component as the messenger's listener for score, item, hit, game-over, chat and
    /// unavailable-table events.
    /// </summary>
    public static OnlineCommunicateGameplayController i { get { if (_i == null) { _i = new GameObject("OnlineCommunicateGameplayController").AddComponent<OnlineCommunicateGameplayController>(); ShareNetWork.session.itsMessenger.setScoreListener(_i); ShareNetWork.session.itsMessenger.setUsingitemEnemyListener(_i); ShareNetWork.session.itsMessenger.setbehitListener(_i); ShareNetWork.session.itsMessenger.setGameoverListener(_i); ShareNetWork.session.itsMessenger.setChatListener(_i); ShareNetWork.session.itsMessenger.setUnvaliableListener(_i); DontDestroyOnLoad(_i.gameObject); } return _i; } }

    string _modeldevice;
    /// <summary>
    /// The device id is read once from SystemInfo and reused as the sender id in every server call.
    /// </summary>
    string modeldevice {
        get {
            if (_modeldevice == null) _modeldevice = SystemInfo.deviceUniqueIdentifier;
            return _modeldevice;
        }
    }

    public List<OCAction<int, byte>> onDoneGetScore = new List<OCAction<int, byte>>();
    public List<OCAction<byte, double>> onDoneUsingItemSupportEnemy = new List<OCAction<byte, double>>();
    public List<OCAction<double, byte>> onDoneBeHit = new List<OCAction<double, byte>>();
    public List<OCAction<GameOverInformation>> onGameOver = new List<OCAction<GameOverInformation>>();
    public List<OCAction<string>> onDoneChat = new List<OCAction<string>>();

    /// <summary>
    /// Holds work queued by the listener callbacks. Access is guarded by locking the queue itself,
    /// so enqueuing and dequeuing may happen on different threads.
    /// </summary>
    public Queue<System.Action> ExecuteOnMainThread = new Queue<System.Action>();

    // Use this for initialization
    void Start() {

    }

    public void PutScore(int score, byte idscore) {
        ShareNetWork.center.callputscore(modeldevice, score, idscore);
    }

    public void Usingitem(byte item, double health) {
        ShareNetWork.center.callusingitem(modeldevice, item, health);
    }

    public void Behit(byte idDamage, double health) {
        ShareNetWork.center.callbehit(modeldevice, idDamage, health);
    }

    public void Chat(string text) {
        ShareNetWork.center.callchat(modeldevice, text);
    }

    public enum GameOverType { win, lose, draw, unavailabe }

    public class GameOverInformation {
        public GameOverType Type;
        public int PlayerScore;
        public int CompetitorScore;
    }

    // Update is called once per frame
    void Update() {
        // Dequeues one action at a time under the lock and runs it outside the lock, so an action
        // may enqueue more work without deadlocking. The loop ends once the queue is empty.
        System.Action a;
        while (true) {
            lock (ExecuteOnMainThread) {
                if (ExecuteOnMainThread.Count == 0) break;
                a = ExecuteOnMainThread.Dequeue();
            }
            if (a != null) a.Invoke();
        }
    }

    public void donegetscore(int score, byte idscore) {
        OnlineCommunicateLoginController.Reconnected();
        // Iterating over ToArray lets a listener remove itself or others during dispatch without
        // breaking the loop.
        lock (ExecuteOnMainThread) ExecuteOnMainThread.Enqueue(() => {
            foreach (var item in onDoneGetScore.ToArray()) {
                item.Invoke(score, idscore);
            }
        });
    }

    public void doneusingitemsupportenemy(byte item, double health) {
        OnlineCommunicateLoginController.Reconnected();
        lock (ExecuteOnMainThread) ExecuteOnMainThread.Enqueue(() => {
            foreach (var i in onDoneUsingItemSupportEnemy.ToArray()) {
                i.Invoke(item, health);
            }
        });
    }

    public void donebehit(double health, byte iddamage) {
        OnlineCommunicateLoginController.Reconnected();
        lock (ExecuteOnMainThread) ExecuteOnMainThread.Enqueue(() => {
            foreach (var i in onDoneBeHit.ToArray()) {
                i.Invoke(health, iddamage);
            }
        });
    }

    public void donewinlose(string deviceID, int player1, int player2) {
        OnlineCommunicateLoginController.Reconnected();
        lock (ExecuteOnMainThread) ExecuteOnMainThread.Enqueue(() => {
            // The win goes to this device when the reported deviceID matches its own id.
            bool isWin = modeldevice.Equals(deviceID);
            // Scores are assigned by size, not by player slot. With scores of 3 and 7, a win
            // reports 7 for the player and 3 for the competitor, and a loss reports the reverse.
            int minScore = Mathf.Min(player1, player2);
            int maxScore = Mathf.Max(player1, player2);
            foreach (var i in onGameOver.ToArray()) {
                i.Invoke(new GameOverInformation() { Type = isWin ? GameOverType.win : GameOverType.lose, PlayerScore = isWin ? maxScore : minScore, CompetitorScore = isWin ? minScore : maxScore });
            }
        });
    }

    public void donedraw(int player1, int player2) {
        OnlineCommunicateLoginController.Reconnected();
        lock (ExecuteOnMainThread) ExecuteOnMainThread.Enqueue(() => {
            foreach (var i in onGameOver.ToArray()) {
                // Draw scores keep their player1 and player2 order unchanged.
                i.Invoke(new GameOverInformation() { Type = GameOverType.draw, PlayerScore = player1, CompetitorScore = player2 });
            }
        });
    }

    public void doneunavailable() {
        OnlineCommunicateLoginController.Reconnected();
        lock (ExecuteOnMainThread) ExecuteOnMainThread.Enqueue(() => {
            foreach (var i in onGameOver.ToArray()) {
                // An unavailable table ends the game with both scores set to zero.
                i.Invoke(new GameOverInformation() { Type = GameOverType.unavailabe, PlayerScore = 0, CompetitorScore = 0 });
            }
        });
    }

    public void donechat(string str) {
        OnlineCommunicateLoginController.Reconnected();
        lock (ExecuteOnMainThread) ExecuteOnMainThread.Enqueue(() => {
            foreach (var i in onDoneChat.ToArray()) {
                i.Invoke(str);
            }
        });
    }
}
