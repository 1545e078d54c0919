/*
 * Stores player score counters in PlayerPrefs, one key per counter, with separate key sets in
 * CountdownScore and SurvivalScore. Every getter returns 0 when its key was never written. Every
 * setter overwrites the stored value and calls PlayerPrefs.Save at once, writing prefs to storage
 * on each call. Setters do not add to the old value: to count a win, a caller does setWin(getWin()
 * + 1), which turns a stored 4 into 5.
 */
using UnityEngine;

public static class FOnUserPref {
    /// <summary>
    /// All PlayerPrefs keys share one store, so each key string here must differ from every other
    /// key; a clash would make two counters read and write the same value.
    /// </summary>
    static string multiWinKey = "OMWin";
    static string bestMultiWinKey = "OBMWin";

    public static int getMultiWin() {
        return PlayerPrefs.GetInt(multiWinKey, 0);
    }

    public static void setMultiWin(int multiWin) {
        PlayerPrefs.SetInt(multiWinKey, multiWin);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The best value is kept apart from the current one and nothing here compares them, so a
    /// caller that raises getMultiWin past getBestMultiWin must call setBestMultiWin itself.
    /// </summary>
    public static int getBestMultiWin() {
        return PlayerPrefs.GetInt(bestMultiWinKey, 0);
    }

    public static void setBestMultiWin(int multiWin) {
        PlayerPrefs.SetInt(bestMultiWinKey, multiWin);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Adds win, draw, loss, best score, kill and headshot counters under keys prefixed "OCD". Its
    /// multiWinKey and bestMultiWinKey hide the outer fields of the same name, so getMultiWin here
    /// reads "OCDMWin", not "OMWin".
    /// </summary>
    public static class CountdownScore {
        static string winKey = "OCDWin";
        static string drawKey = "OCDDraw";
        static string loseKey = "OCDLose";
        static string bestScoreKey = "OCDBest";
        static string multiWinKey = "OCDMWin";
        static string bestMultiWinKey = "OCDBMWin";
        static string killKey = "OCDKill";
        static string headshotKey = "OCDHeadshot";

        public static int getWin() {
            return PlayerPrefs.GetInt(winKey, 0);
        }

        public static void setWin(int win) {
            PlayerPrefs.SetInt(winKey, win);
            PlayerPrefs.Save();
        }

        public static int getDraw() {
            return PlayerPrefs.GetInt(drawKey, 0);
        }

        public static void setDraw(int draw) {
            PlayerPrefs.SetInt(drawKey, draw);
            PlayerPrefs.Save();
        }

        public static int getLose() {
            return PlayerPrefs.GetInt(loseKey, 0);
        }

        public static void setLose(int lose) {
            PlayerPrefs.SetInt(loseKey, lose);
            PlayerPrefs.Save();
        }

        public static int getMultiWin() {
            return PlayerPrefs.GetInt(multiWinKey, 0);
        }

        public static void setMultiWin(int multiWin) {
            PlayerPrefs.SetInt(multiWinKey, multiWin);
            PlayerPrefs.Save();
        }

        public static int getBestMultiWin() {
            return PlayerPrefs.GetInt(bestMultiWinKey, 0);
        }

        public static void setBestMultiWin(int multiWin) {
            PlayerPrefs.SetInt(bestMultiWinKey, multiWin);
            PlayerPrefs.Save();
        }

        public static int getBestScore() {
            return PlayerPrefs.GetInt(bestScoreKey, 0);
        }

        public static void setBestScore(int score) {
            PlayerPrefs.SetInt(bestScoreKey, score);
            PlayerPrefs.Save();
        }

        public static int getKills() {
            return PlayerPrefs.GetInt(killKey, 0);
        }

        public static void setKills(int kills) {
            PlayerPrefs.SetInt(killKey, kills);
            // Kills and headshots are separate counters; nothing here ties one to the other, so
            // each must be updated on its own.
            PlayerPrefs.Save();
        }

        public static int getHeadshots() {
            return PlayerPrefs.GetInt(headshotKey, 0);
        }

        public static void setHeadshots(int headshots) {
            PlayerPrefs.SetInt(headshotKey, headshots);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Mirrors CountdownScore under keys prefixed "OS", so the two classes never share stored
    /// values.
    /// </summary>
    public static class SurvivalScore {
        static string winKey = "OSWin";
        static string drawKey = "OSDraw";
        static string loseKey = "OSLose";
        static string bestScoreKey = "OSBest";
        static string multiWinKey = "OSMWin";
        static string bestMultiWinKey = "OSBMWin";
        static string killKey = "OSKill";
        static string headshotKey = "OSHeadshot";

        public static int getWin() {
            return PlayerPrefs.GetInt(winKey, 0);
        }

        public static void setWin(int win) {
            PlayerPrefs.SetInt(winKey, win);
            PlayerPrefs.Save();
        }

        public static int getDraw() {
            return PlayerPrefs.GetInt(drawKey, 0);
        }

        public static void setDraw(int draw) {
            PlayerPrefs.SetInt(drawKey, draw);
            PlayerPrefs.Save();
        }

        public static int getLose() {
            return PlayerPrefs.GetInt(loseKey, 0);
        }

        public static void setLose(int lose) {
            PlayerPrefs.SetInt(loseKey, lose);
            PlayerPrefs.Save();
        }

        public static int getMultiWin() {
            return PlayerPrefs.GetInt(multiWinKey, 0);
        }

        public static void setMultiWin(int multiWin) {
            PlayerPrefs.SetInt(multiWinKey, multiWin);
            PlayerPrefs.Save();
        }

        public static int getBestMultiWin() {
            return PlayerPrefs.GetInt(bestMultiWinKey, 0);
        }

        public static void setBestMultiWin(int multiWin) {
            PlayerPrefs.SetInt(bestMultiWinKey, multiWin);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Unlike the CountdownScore best score, this is a float read with GetFloat, so a best time
        /// such as 73.5 keeps its fraction; it returns 0 when unset.
        /// </summary>
        public static float getBestTime() {
            return PlayerPrefs.GetFloat(bestScoreKey, 0);
        }

        public static void setBestTime(float score) {
            PlayerPrefs.SetFloat(bestScoreKey, score);
            PlayerPrefs.Save();
        }

        public static int getKills() {
            return PlayerPrefs.GetInt(killKey, 0);
        }

        public static void setKills(int kills) {
            PlayerPrefs.SetInt(killKey, kills);
            PlayerPrefs.Save();
        }

        public static int getHeadshots() {
            return PlayerPrefs.GetInt(headshotKey, 0);
        }

        public static void setHeadshots(int headshots) {
            PlayerPrefs.SetInt(headshotKey, headshots);
            PlayerPrefs.Save();
        }
    }
}
