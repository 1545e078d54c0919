using System;
using System.Linq;
using UnityEngine;
using socketplugin;

public static class FOnTopPlayer {
    [Serializable]
    public class PlayerList {
        public PlayerInformation[] playersInformation;
        public int playerIndex;
    }

    [Serializable]
    public class PlayerInformation {
        public int rank;
        public string name;
        public string countryCode;
        public long coin;
    }

    static string topPlayerListKey = "TopPlayerList";
    static PlayerList _playerList;

    /// <summary>
    /// The list last shown, kept in PlayerPrefs; null clears it.
    /// </summary>
    public static void setPlayerList(PlayerList playerList) {
        _playerList = playerList;
        if (playerList == null) {
            PlayerPrefs.DeleteKey(topPlayerListKey);
        } else {
            PlayerPrefs.SetString(topPlayerListKey, JsonUtility.ToJson(playerList));
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// With nothing saved the empty string is parsed, so callers must expect a null result.
    /// </summary>
    public static PlayerList getPlayerList() {
        if (_playerList == null) {
            _playerList = JsonUtility.FromJson<PlayerList>(PlayerPrefs.GetString(topPlayerListKey, string.Empty));
        }
        return _playerList;
    }

    /// <summary>
    /// Converts the server's ranking; playerIndex is the first row carrying the player's name, or
    /// the last row when none does, since the views index the list by it.
    /// </summary>
    public static PlayerList getRanking() {
        PlayerInformation[] players = ShareNetWork.liranking.Select(ranking => new PlayerInformation() { rank = ranking.i, name = ranking.name, countryCode = ranking.countrycode, coin = ranking.score }).ToArray();
        string username = FOnUsername.getUsername();
        int playerIndex = Array.FindIndex(players, player => player.name == username);
        return new PlayerList() { playersInformation = players, playerIndex = playerIndex >= 0 ? playerIndex : players.Length - 1 };
    }

    /// <summary>
    /// Returns the cached list and hands every later ranking from the server to onResult while
    /// receiver is non-null; release unsubscribes.
    /// </summary>
    public static PlayerList requestTopPlayerInformation(object receiver, Action<PlayerList> onResult, ref Action release) {
        var onRanking = new OCAction() { obj = receiver, action = () => onResult(getRanking()) };
        release = () => {
            OnlineCommunicateLoginController.i.onDoneRanking.Remove(onRanking);
        };
        OnlineCommunicateLoginController.i.onDoneRanking.Add(onRanking);
        return getPlayerList();
    }
}
