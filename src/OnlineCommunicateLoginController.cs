/*
 * Singleton bridge for connection, login, matchmaking, ranking and rank-reward messages from the
 * socket plugin. Requests go through ShareNetWork.center with this device's id. The connect, login
 * and search listeners are passed as this along with each request, while the ranking and reward
 * listeners are registered when the instance is created. Each callback refreshes the static
 * last-contact time, then queues its handlers for Update, using the same queue pattern as the
 * gameplay controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using socketplugin;

public class OnlineCommunicateLoginController : MonoBehaviour, connectListener, loginListenner, seachmatchListener, rewardedrankListener, rankingListener {

    static OnlineCommunicateLoginController _i = null;
    public static OnlineCommunicateLoginController i { get { if (_i == null) { _i = new GameObject("OnlineCommunicateLoginController").AddComponent<OnlineCommunicateLoginController>(); ShareNetWork.session.itsMessenger.setRankListener(_i); ShareNetWork.session.itsMessenger.setRewardedRankListener(_i); DontDestroyOnLoad(_i.gameObject); } return _i; } }

    string _modeldevice;
    string modeldevice {
        get {
            if (_modeldevice == null) _modeldevice = SystemInfo.deviceUniqueIdentifier;
            return _modeldevice;
        }
    }

    [System.NonSerialized]
    public bool initialized = false;
    /// <summary>
    /// Set directly in donelogin rather than through the queue. LogOut contacts the server only
    /// when this is true, and then clears it.
    /// </summary>
    public bool inLogin = false;

    /// <summary>
    /// Static time of the last handled server callback, read by IsConnecting.
    /// </summary>
    static float LastConnectedTime;

    public Queue<System.Action> ExecuteOnMainThread = new Queue<System.Action>();

    public List<OCAction> onDoneLogin = new List<OCAction>();
    /// <summary>
    /// These are plain delegates, so unlike the OCAction lists they are called without any obj
    /// check.
    /// </summary>
    public List<System.Action<FOnFindCompetitor.PairedInformation>> onDoneSearchMatch = new List<System.Action<FOnFindCompetitor.PairedInformation>>();
    public List<OCAction> onDoneRanking = new List<OCAction>();
    public List<OCAction<byte>> onDoneRewarded = new List<OCAction<byte>>();

    // Use this for initialization
    void Start() {

    }

    void RankCount() {
        Debug.Log("Rank Count:" + ShareNetWork.liranking.Count);
    }

    public void InitializeConnect() {
        // initialized becomes true only when doneconnect's queued action runs, so each call made
        // before that sends another initialize request.
        if (initialized)
            return;

        ShareNetWork.center.callinitialize(this);
        Debug.Log(ShareNetWork.session.hostname + " Server-Push: InitializeConnect " + ShareNetWork.session.port);
    }

    public void Login(FOnLogin.PlayerInformation info) {
        ShareNetWork.center.calllogin(this, modeldevice, info.name, info.weaponID, info.hatID, info.winRate, info.winStreak, info.countryCode);
    }

    public void LogOut() {
        if (!inLogin) return;
        ShareNetWork.center.calllogout(modeldevice);
        inLogin = false;
    }

    public void joinSearchMatch(byte matchType, long coins, int winrate, int winstreak, int weaponid, int hatid) {
        ShareNetWork.center.calljoinmatch(this, modeldevice, matchType, winrate, winstreak, coins, weaponid, hatid);
    }

    public void leaveSearchMatch(byte id) {
        ShareNetWork.center.callleavematch(modeldevice, id);
    }

    /// <summary>
    /// The timestamp is taken inside the queued action, so it records when Update runs the action
    /// rather than when the callback arrived.
    /// </summary>
    void _Reconnected() {
        lock (ExecuteOnMainThread) ExecuteOnMainThread.Enqueue(() => {
            OnlineCommunicateLoginController.LastConnectedTime = Time.realtimeSinceStartup;
        });
    }

    public static void Reconnected() {
        // Does nothing until the singleton exists, and never creates it.
        if (_i != null)
            _i._Reconnected();
    }

    public static bool IsConnecting() {
        // True when a server callback was handled less than 20 seconds ago.
        return Time.realtimeSinceStartup - LastConnectedTime < 20f;
    }

    public void updateUserName(string username) {
        ShareNetWork.center.changename(username, modeldevice);
    }

    // Update is called once per frame
    void Update() {
        System.Action a;
        while (true) {
            lock (ExecuteOnMainThread) {
                if (ExecuteOnMainThread.Count == 0) break;
                a = ExecuteOnMainThread.Dequeue();
            }
            if (a != null)
                a.Invoke();
        }
    }

    public void doneconnect() {
        Reconnected();
        lock (ExecuteOnMainThread) ExecuteOnMainThread.Enqueue(() => {
            initialized = true;
        });
    }

    public void donelogin() {
        // inLogin is set before the handlers are queued, so LogOut already works before Update
        // dispatches them.
        inLogin = true;
        Reconnected();
        lock (ExecuteOnMainThread) ExecuteOnMainThread.Enqueue(() => {
            foreach (var item in onDoneLogin.ToArray()) {
                item.Invoke();
            }
        });
    }

    public void doneseachmatch(string country, string name, int weaponid, int hatid, int winrate, int winstreak, double lagTime) {
        Reconnected();
        lock (ExecuteOnMainThread) ExecuteOnMainThread.Enqueue(() => {
            // pairedRealTime is stamped when the dispatch runs, and lagTime is divided by 1000, so
            // a server value of 250 becomes 0.25.
            FOnFindCompetitor.PairedInformation info = new FOnFindCompetitor.PairedInformation() { countryCode = country, name = name, weaponID = weaponid, hatID = hatid, winRate = winrate, winStreak = winstreak, pairedRealTime = Time.realtimeSinceStartup, lagTime = lagTime / 1000d };
            foreach (var item in onDoneSearchMatch.ToArray()) {
                item.Invoke(info);
            }
        });
    }

    public void doneranking() {
        Reconnected();
        lock (ExecuteOnMainThread) ExecuteOnMainThread.Enqueue(() => {
            foreach (var item in onDoneRanking.ToArray()) {
                item.Invoke();
            }
        });
    }

    public void donerewardedrank(byte id) {
        Reconnected();
        lock (ExecuteOnMainThread) ExecuteOnMainThread.Enqueue(() => {
            foreach (var item in onDoneRewarded.ToArray()) {
                item.Invoke(id);
            }
        });
    }
}
