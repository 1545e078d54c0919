// Stands in for Unity's static services: Time (simulated: 1/60 s a frame), Debug (lines to the
// output), Application, Screen, SystemInfo, Input (fed by the host), PlayerPrefs (a dictionary,
// saved as JSON to the file named by PLAYERPREFS_FILE), and the coroutine yield types.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Time
    {
        internal static double scaledTime;
        internal static double unscaled;
        internal static double levelLoadTime;
        internal static float delta = 1f / 60f;
        internal static int frames;
        static float scale = 1f;

        public static float time => (float)scaledTime;
        public static float deltaTime => delta;
        public static float smoothDeltaTime => delta;
        public static float unscaledTime => (float)unscaled;
        public static float unscaledDeltaTime => Runtime.FrameLength;
        public static float realtimeSinceStartup => (float)unscaled;
        public static double realtimeSinceStartupAsDouble => unscaled;
        public static float timeSinceLevelLoad => (float)(scaledTime - levelLoadTime);
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime => (float)scaledTime;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static int frameCount => frames;
        public static int captureFramerate { get; set; }

        public static float timeScale
        {
            get { return scale; }
            set { scale = Math.Max(0f, value); }
        }
    }

    public static class Debug
    {
        static readonly object gate = new object();

        public static bool isDebugBuild => true;

        internal static void Write(string line)
        {
            lock (gate) Engine.Output?.Invoke(line);
        }

        public static void Log(object message) => Write(message == null ? "Null" : message.ToString());
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        /// <summary>
        /// Unity logs this as a warning-type message, but this stub logs it as an ordinary line
        /// with "Warning: " put in front of the text; LogError does the same with "Error: ".
        /// </summary>
        public static void LogWarning(object message) => Write("Warning: " + message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogError(object message) => Write("Error: " + message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));

        public static void LogException(Exception exception)
        {
            lock (gate) Engine.Exceptions.Add(exception);
            Write("Exception: " + exception);
        }

        public static void LogException(Exception exception, Object context) => LogException(exception);
        /// <summary>
        /// Unity draws these lines in the Scene view, but every DrawLine and DrawRay overload in
        /// this stub has an empty body and draws nothing.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        /// <summary>
        /// In the Editor, Unity pauses play here, but this stub does nothing.
        /// </summary>
        public static void Break() { }
    }

    public enum RuntimePlatform { WindowsEditor = 7, Android = 11, IPhonePlayer = 8, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Icelandic = 19, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        /// <summary>
        /// These values are fixed in this stub: it always reports a mobile Android player and never
        /// the Editor, while Unity reports the platform the game actually runs on.
        /// </summary>
        public static bool isEditor => false;
        public static bool isMobilePlatform => true;
        public static bool isPlaying => true;
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string version => "1.0";
        public static string identifier => "com.game.stickman";
        public static string productName => "Stickman";
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string persistentDataPath => Path.Combine(Path.GetTempPath(), "game-data");
        public static string temporaryCachePath
        {
            get
            {
                string p = Path.Combine(Path.GetTempPath(), "game-cache");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static string dataPath => AppContext.BaseDirectory;

        /// The machine's UI language, English when it names none of Unity's languages.
        public static SystemLanguage systemLanguage
        {
            get
            {
                string n = CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0];
                return Enum.TryParse(n, out SystemLanguage l) ? l : SystemLanguage.English;
            }
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            // Unity writes the preferences to disk when the application quits.
            PlayerPrefs.Save();
            Engine.QuitRequested = true;
        }

        /// <summary>
        /// The exit code is ignored here, while Unity hands it to the process as it exits.
        /// </summary>
        public static void Quit(int exitCode) => Quit();
        /// <summary>
        /// Unity opens the URL, but this stub only logs it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL " + url);
    }

    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static float dpi => 320f;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        /// <summary>
        /// Unity gives the device's safe area, but this stub always gives the whole screen.
        /// </summary>
        public static Rect safeArea => new Rect(0, 0, width, height);
        public static int sleepTimeout { get; set; }
    }

    public static class SystemInfo
    {
        /// A stable id of this machine and user.
        public static string deviceUniqueIdentifier
        {
            get
            {
                string seed = Environment.MachineName + "/" + Environment.UserName;
                using var sha = System.Security.Cryptography.SHA1.Create();
                return string.Concat(sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(seed)).Select(b => b.ToString("x2")));
            }
        }
        public static string deviceModel => "Stand-in device";
        public static string deviceName => Environment.MachineName;
        public static string operatingSystem => Environment.OSVersion.ToString();
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        internal static readonly bool[] held = new bool[3];
        internal static readonly bool[] down = new bool[3];
        internal static readonly bool[] up = new bool[3];
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        internal static Vector3 mouse;

        public static Vector3 mousePosition => mouse;
        public static bool GetMouseButton(int button) => held[button];
        public static bool GetMouseButtonDown(int button) => down[button];
        public static bool GetMouseButtonUp(int button) => up[button];
        public static bool GetKey(KeyCode key) => keysHeld.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
        public static bool GetKey(string name) => GetKey(Parse(name));
        public static bool GetKeyDown(string name) => GetKeyDown(Parse(name));
        public static bool GetKeyUp(string name) => GetKeyUp(Parse(name));
        public static bool anyKey => keysHeld.Count > 0 || held.Any(b => b);
        public static bool anyKeyDown => keysDown.Count > 0 || down.Any(b => b);
        /// <summary>
        /// This is always zero in this stub, so no touch input ever arrives.
        /// </summary>
        public static int touchCount => 0;
        public static bool multiTouchEnabled { get; set; }

        /// <summary>
        /// For a key name it does not know, Unity throws an ArgumentException. This stub maps the
        /// name to KeyCode.None, so the call just returns false; names like "up" that are not enum
        /// members also end up here.
        /// </summary>
        static KeyCode Parse(string name) => Enum.TryParse(name, true, out KeyCode k) ? k : KeyCode.None;
    }

    public static class PlayerPrefs
    {
        static readonly object gate = new object();
        static readonly Dictionary<string, object> data = new Dictionary<string, object>();
        static bool loaded;

        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");

        static void EnsureLoaded()
        {
            if (loaded) return;
            loaded = true;
            string file = FilePath;
            if (string.IsNullOrEmpty(file) || !File.Exists(file)) return;
            using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file));
            foreach (JsonProperty kind in doc.RootElement.EnumerateObject())
                foreach (JsonProperty p in kind.Value.EnumerateObject())
                    data[p.Name] = kind.Name == "int" ? p.Value.GetInt32() : kind.Name == "float" ? (object)p.Value.GetSingle() : p.Value.GetString();
        }

        internal static void Clear()
        {
            lock (gate)
            {
                data.Clear();
                loaded = true;
            }
        }

        static T Get<T>(string key, T defaultValue)
        {
            lock (gate)
            {
                EnsureLoaded();
                return data.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
            }
        }

        static void Put(string key, object value)
        {
            lock (gate)
            {
                EnsureLoaded();
                data[key] = value;
            }
        }

        public static int GetInt(string key) => Get(key, 0);
        public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public static float GetFloat(string key) => Get(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Get(key, defaultValue);
        public static string GetString(string key) => Get(key, "");
        public static string GetString(string key, string defaultValue) => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Put(key, value);
        public static void SetFloat(string key, float value) => Put(key, value);
        public static void SetString(string key, string value) => Put(key, value ?? "");

        public static bool HasKey(string key)
        {
            lock (gate)
            {
                EnsureLoaded();
                return data.ContainsKey(key);
            }
        }

        public static void DeleteKey(string key)
        {
            lock (gate)
            {
                EnsureLoaded();
                data.Remove(key);
            }
        }

        public static void DeleteAll()
        {
            lock (gate)
            {
                EnsureLoaded();
                data.Clear();
            }
        }

        public static void Save()
        {
            lock (gate)
            {
                EnsureLoaded();
                string file = FilePath;
                // When PLAYERPREFS_FILE is unset, nothing is written and the values last only as
                // long as the process, unlike Unity, which stores them on the device.
                if (string.IsNullOrEmpty(file)) return;
                var kinds = new Dictionary<string, Dictionary<string, object>>
                {
                    ["int"] = data.Where(p => p.Value is int).ToDictionary(p => p.Key, p => p.Value),
                    ["float"] = data.Where(p => p.Value is float).ToDictionary(p => p.Key, p => p.Value),
                    ["string"] = data.Where(p => p.Value is string).ToDictionary(p => p.Key, p => p.Value),
                };
                File.WriteAllText(file, JsonSerializer.Serialize(kinds, new JsonSerializerOptions { WriteIndented = true }));
            }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double until = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.unscaled + waitTime;
                bool wait = Time.unscaled < until - 1e-9;
                if (!wait) until = -1;
                return wait;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal bool done;
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Unity reports how far the operation has got, but this stub always reports it finished,
        /// with full progress.
        /// </summary>
        public bool isDone => true;
        public float progress => 1f;
        public bool allowSceneActivation { get; set; } = true;
    }

    /// Answers at once without error and without a request.
    public class WWW : IDisposable
    {
        public WWW(string url) { this.url = url; }
        public string url { get; }
        public string error => StandIn.Engine.Offline ? "no connection" : null;
        public bool isDone => true;
        public string text => "";
        public byte[] bytes => new byte[0];
        public void Dispose() { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class PropertyAttribute : Attribute { }

    public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public sealed class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    public sealed class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    public sealed class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
    public sealed class MultilineAttribute : PropertyAttribute { public MultilineAttribute() { } }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
}

namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static void IsTrue(bool condition) { if (!condition) Debug.LogError("Assertion failed"); }
        public static void IsTrue(bool condition, string message) { if (!condition) Debug.LogError("Assertion failed: " + message); }
        public static void IsFalse(bool condition) => IsTrue(!condition);
        public static void IsNotNull(object value) => IsTrue(value != null);
        public static void IsNull(object value) => IsTrue(value == null);
    }
}

namespace UnityEngine
{
    /// The GUI event type; only named by an alias.
    public sealed class Event
    {
    }
}

namespace UnityEngine
{
    /// The social platform (leaderboards): no player is signed in here, so a reported score is not
    /// taken, and the leaderboard shows nothing.
    public static class Social
    {
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("Social.ReportScore " + score + " to " + board + ": not signed in");
            callback?.Invoke(false);
        }

        public static void ShowLeaderboardUI() => Debug.Log("Social.ShowLeaderboardUI: not signed in");
    }
}
