/*
 * Keeps a player's overall records in PlayerPrefs as JSON under one key. requestPlayerRecord
 * builds fresh totals from the per-mode counters in FOnUserPref, hands them to a callback, then
 * returns the stored copy. saveRecord writes that copy and flushes it.
 */
using System;
using UnityEngine;

[Serializable]
public static class FOnPlayerRecord {
    [Serializable]
    public class Records {
        public int win;
        public int draw;
        public int lose;
        public int mwin;
        public int kills;
        public int headshot;
        public int best_countdown_score;
        public float best_survival_time;
    }

    static string playerRecordsKey = "PlayerRecords";

    public static Records requestPlayerRecord(Action<Records> updateRecord) {
        // The win, draw, lose, kill and headshot totals add the countdown and survival modes
        // together, while each best value comes from its single mode.
        updateRecord(new Records() {
            win = FOnUserPref.CountdownScore.getWin() + FOnUserPref.SurvivalScore.getWin(),
            draw = FOnUserPref.CountdownScore.getDraw() + FOnUserPref.SurvivalScore.getDraw(),
            lose = FOnUserPref.CountdownScore.getLose() + FOnUserPref.SurvivalScore.getLose(),
            mwin = FOnUserPref.getMultiWin(),
            kills = FOnUserPref.CountdownScore.getKills() + FOnUserPref.SurvivalScore.getKills(),
            headshot = FOnUserPref.CountdownScore.getHeadshots() + FOnUserPref.SurvivalScore.getHeadshots(),
            best_survival_time = FOnUserPref.SurvivalScore.getBestTime(),
            best_countdown_score = FOnUserPref.CountdownScore.getBestScore()
        });

        // Returns the last saved records, not the object just passed to updateRecord.
        return getPlayerRecord();
    }

    public static Records getPlayerRecord() {
        return JsonUtility.FromJson<Records>(PlayerPrefs.GetString(playerRecordsKey, string.Empty));
    }

    public static void saveRecord(Records records) {
        PlayerPrefs.SetString(playerRecordsKey, JsonUtility.ToJson(records));
        PlayerPrefs.Save();
    }
}
