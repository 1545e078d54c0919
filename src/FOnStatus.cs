/*
 * Starts online requests that should each run at most once while the app runs, and keeps a server
 * status number in PlayerPrefs. IPPortInitialize, Init and ResetTopRank each check and set their
 * own flag before acting. The status callback saves its value through SetServerStatus.
 */
using UnityEngine;

public static class FOnStatus {
    static string ServerStatusKey = "ServerStatus";
    static bool IPPortInitialized;
    public static bool IPPortConnected;
    static bool initialized;
    static bool _ResetTopRank;

    public static void IPPortInitialize() {
        if (!IPPortInitialized) {
            IPPortInitialized = true;
            GlobalOnlineFunction.callIPPort(() => IPPortConnected = true);
        }
    }

    public static void Init() {
        if (!initialized) {
            initialized = true;
            GlobalOnlineFunction.requestServerStatus(status => SetServerStatus(status));
        }
    }

    public static int GetServerStatus() {
        // Gives 1 until a status has been saved.
        return PlayerPrefs.GetInt(ServerStatusKey, 1);
    }

    public static void SetServerStatus(int Status) {
        PlayerPrefs.SetInt(ServerStatusKey, Status);
        PlayerPrefs.Save();
    }

    public static void ResetTopRank() {
        if (_ResetTopRank) return;
        _ResetTopRank = true;
        FOnTopPlayer.setPlayerList(null);
    }
}
