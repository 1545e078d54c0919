/*
 * Loads localized strings once, on first access, for the device's system language. It falls back
 * to English when no file is found or the file is empty. The text file is parsed into GameText
 * entries from lines of the form "key|value". getText and getFont then search those entries by
 * name, ignoring case.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GameLanguage {

    static string languageFolder = "Language/";

    private static GameTexts _gameTexts;
    public static GameTexts gameTexts {
        get {
            if (_gameTexts == null) {
                _gameTexts = loadLanguage(Application.systemLanguage);
            }
            return _gameTexts;
        }
    }

    public static string getText (string nameID) {
        return gameTexts.getText(nameID);
    }

    static GameTexts loadLanguage(SystemLanguage language) {
        string s = loadLanguageFile(language);
        // loadLanguageFile returns an empty string when none of its three resource names exists,
        // which triggers the English fallback here.
        if (s == null || s.Length == 0)
        {
            s = loadLanguageFile(SystemLanguage.English);
        }

        return new GameTexts(s);
    }

    static string loadLanguageFile(SystemLanguage language)
    {
        // Tries three resource names in order: the enum's integer value, the lowercase name, and
        // the exact name. For English these are "Language/english" and "Language/English" after
        // the numeric one.
        TextAsset ta = (TextAsset)Resources.Load(languageFolder + ((int)language).ToString(), typeof(TextAsset));

        if (ta != null) {
            return ta.text;
        }

        ta = (TextAsset)Resources.Load(languageFolder + language.ToString().ToLower(), typeof(TextAsset));

        if (ta != null)
        {
            return ta.text;
        }


        ta = (TextAsset)Resources.Load(languageFolder + language.ToString(), typeof(TextAsset));

        if (ta != null) {
            return ta.text;
        }

        return string.Empty;
    }

    public class GameTexts
    {
        [SerializeField] public GameText[] values;
        public string defaultFont;

        public GameTexts(string str)
        {
            List<GameText> gl = new List<GameText>();

            string[] rows = str.Split(new char[] { '\n' });
            foreach (string row in rows)
            {
                if (row.Length > 0)
                {
                    string[] split = row.Split(new char[] { '|' });
                    // Only the first two '|' fields are used, and rows with an empty key or value
                    // are dropped.
                    if (split.Length >= 2)
                    {
                        string key = split[0];
                        string value = split[1];

                        if (key.Length > 0 && value.Length > 0)
                        {
                            // A literal backslash-n in the file becomes a real line break.
                            value = value.Replace("\\n", "\n");
                            gl.Add(new GameText(null,key, value));
                        }
                    }
                }
            }

            values = gl.ToArray();
        }

        public string getText(string name)
        {
            // An empty name returns empty without logging an error.
            if (name == string.Empty || name.Length == 0)
            {
                return string.Empty;
            }

            // Linear search; with duplicate keys the first row wins. A missing key logs an error
            // and returns empty.
            foreach (GameText item in values)
            {
                if (item.name.ToLower().Equals(name.ToLower()))
                {
                    return item.text;
                }
            }
            Debug.LogError("Error text at nameID="+name);
            return string.Empty;
        }

        /// <summary>
        /// Entries built from text files are created with a null font, so a key that is found
        /// yields null here.
        /// </summary>
        public string getFont(string name)
        {
            foreach (GameText item in values)
            {
                if (item.name.ToLower().Equals(name.ToLower()))
                {
                    return item.font;
                }
            }
            Debug.LogError("Error FONT at nameID="+name);
            return string.Empty;
        }
    }

    [System.Serializable]
    public class GameText
    {
        [SerializeField] public string font;
        [SerializeField] public string name;
        [SerializeField] public string text;
        public GameText(string font, string name, string text)
        {
            this.font = font;
            this.name = name;
            this.text = text;
        }
    }
}
