/*
 * Keeps the player's online name, country code and a random user ID. The country code and random
 * ID are cached in static fields and filled from PlayerPrefs on first use.
 */
using System;
using System.Linq;
using UnityEngine;

public static class FOnUsername {
    static string usernameKey = "OnlineUsername";
    static string countryIDKey = "CountryID";
    static string _countryID = string.Empty;
    static string _randomUserID;

    public static string getUsername() {
        return PlayerPrefs.GetString(usernameKey, string.Empty);
    }

    public static void setUsername(string username) {
        PlayerPrefs.SetString(usernameKey, username);
        PlayerPrefs.Save();
    }

    public static int getAvatarID() {
        return 1;
    }

    public static string countryID {
        get {
            // A blank or whitespace-only value counts as missing, so the saved copy is reread.
            if (_countryID.Trim().Length == 0) {
                _countryID = PlayerPrefs.GetString(countryIDKey, string.Empty);
            }
            if (_countryID.Trim().Length == 0) {
                // With nothing saved, GetCountryID is asked for a code. Only an answer whose
                // trimmed length is 2, such as "FR", is cached and stored; this read returns
                // whatever the field holds when the getter ends, which may still be empty.
                GetCountryID.getCountryID(ID => {
                    if (ID.Trim().Length == 2) {
                        _countryID = ID;
                        PlayerPrefs.SetString(countryIDKey, ID);
                    }
                });

            }
            return _countryID;
        }
    }

    public static string randomUserID {
        get {
            if (_randomUserID == null) {
                _randomUserID = PlayerPrefs.GetString(usernameKey + "ID", null);
            }
            if (_randomUserID == null || _randomUserID.Length == 0) {
                // Twelve characters, each drawn from the 36 upper-case letters and digits; Range
                // excludes its upper bound, so indexes run 0 to 35. The result is saved under
                // "OnlineUsernameID" and reused on later runs.
                _randomUserID = new string(Enumerable.Repeat("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789", 12)
                     .Select(s => s[UnityEngine.Random.Range(0, s.Length)]).ToArray());
                PlayerPrefs.SetString(usernameKey + "ID", _randomUserID);
                PlayerPrefs.Save();
            }
            return _randomUserID;
        }
    }
}
