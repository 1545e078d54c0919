// Stands in for Unity's assets and loading: ScriptableObject, TextAsset, art placeholders,
// Resources (data from src/Resources, blank placeholders for art, blank filled prefabs),
// JsonUtility (System.Text.Json over Unity's serialized fields) and UnityEngine.SceneManagement.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(string className) => CreateInstance(Runtime.FindType(className));

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            Runtime.InitSerialized(so);
            Runtime.Call(so, "Awake", null);
            Runtime.Call(so, "OnEnable", null);
            return so;
        }
    }

    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset() : this("") { }
        public TextAsset(string text) { content = text; }
        public string text => content;
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(content);
        public override string ToString() => content;
    }

    public class Sprite : Object
    {
        /// <summary>
        /// Rect, pivot and bounds are the same fixed values for every sprite here, and texture is
        /// null, unlike Unity, where they come from the sprite's own image and import settings.
        /// </summary>
        public Rect rect => new Rect(0, 0, 100, 100);
        public Vector2 pivot => new Vector2(50, 50);
        public Bounds bounds => new Bounds(Vector3.zero, Vector3.one);
        public Texture2D texture => null;
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Every clip reports one second, 44100 samples and 44100 Hz here, unlike Unity, where
        /// these come from the loaded audio.
        /// </summary>
        public float length => 1f;
        public int samples => 44100;
        public int frequency => 44100;
    }

    public class AnimationClip : Object
    {
        /// <summary>
        /// Every clip reports a length of one second here, unlike Unity, where the length comes
        /// from the clip's own keys.
        /// </summary>
        public float length => 1f;
        public bool legacy { get; set; } = true;
        public WrapMode wrapMode { get; set; }
    }

    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class PhysicsMaterial2D : Object
    {
        public float friction { get; set; } = 0.4f;
        public float bounciness { get; set; }
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
    }

    public class Font : Object { }

    public class Shader : Object { }

    public class RuntimeAnimatorController : Object { }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        /// <summary>
        /// ReadPixels and Apply do nothing here, unlike Unity, where ReadPixels copies pixels from
        /// the active render target into the texture and Apply uploads the changes.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
        public void Apply() { }
        /// A blank image: the stand-in renders nothing.
        public byte[] EncodeToPNG() => new byte[0];
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        internal static void Clear() => cache.Clear();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type type)
        {
            if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject) || type.IsInterface)
            {
                GameObject prefab = Runtime.Prefab(path, type);
                if (type == typeof(GameObject)) return prefab;
                return prefab.GetComponent(type);
            }
            string key = type.FullName + ":" + path.ToLowerInvariant();
            if (cache.TryGetValue(key, out Object cached) && cached) return cached;
            Object result = LoadAsset(path, type);
            if (result != null) cache[key] = result;
            return result;
        }

        static Object LoadAsset(string path, Type type)
        {
            string file = FindFile(path);
            if (typeof(TextAsset).IsAssignableFrom(type) || (type == typeof(Object) && file != null && !file.EndsWith(".json")))
                return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
            // ScriptableObjects are read here from a JSON file whose optional script property
            // names the concrete type, then filled by FromJsonOverwrite, unlike Unity, which loads
            // them from its own serialized asset files.
            if (typeof(ScriptableObject).IsAssignableFrom(type) || (type == typeof(Object) && file != null))
            {
                if (file == null || !file.EndsWith(".json", StringComparison.OrdinalIgnoreCase)) return null;
                string json = File.ReadAllText(file);
                Type concrete = type;
                using (JsonDocument doc = JsonDocument.Parse(json))
                {
                    if (doc.RootElement.TryGetProperty("script", out JsonElement s)) concrete = Runtime.FindType(s.GetString());
                }
                if (concrete == null || concrete.IsAbstract || !type.IsAssignableFrom(concrete)) return null;
                ScriptableObject so = (ScriptableObject)Activator.CreateInstance(concrete, true);
                Runtime.InitSerialized(so);
                JsonUtility.FromJsonOverwrite(json, so);
                so.name = Path.GetFileNameWithoutExtension(file);
                Runtime.Call(so, "Awake", null);
                Runtime.Call(so, "OnEnable", null);
                return so;
            }
            if (type == typeof(Object)) return Runtime.Prefab(path, typeof(GameObject));
            if (type.IsAbstract) return null;
            // Art types such as Sprite or AudioClip come back as a new blank object named after
            // the last path segment even when no file exists, unlike Unity, whose Resources.Load
            // gives null for a path with no asset.
            Object art = (Object)Activator.CreateInstance(type, true);
            art.name = path.Split('/').Last();
            return art;
        }

        /// The data file of a Resources path, any extension; matched without regard to case, as Unity does.
        static string FindFile(string path)
        {
            string dir = Path.Combine(Engine.ResourcesPath, Path.GetDirectoryName(path) ?? "");
            string name = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            string[] files = Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta")).OrderBy(f => f, StringComparer.Ordinal).ToArray();
            return files.FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name)
                ?? files.FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));
        }

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();

        public static Object[] LoadAll(string path, Type type)
        {
            string dir = Path.Combine(Engine.ResourcesPath, path);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta")).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Load(path + "/" + Path.GetFileNameWithoutExtension(f), type)).Where(o => o != null).ToArray();
        }

        /// <summary>
        /// Both unload calls do nothing here, unlike Unity, where they free assets from memory.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
        public static void UnloadAsset(Object assetToUnload) { }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            NumberHandling = JsonNumberHandling.AllowReadingFromString | JsonNumberHandling.AllowNamedFloatingPointLiterals,
            ReadCommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { UnityFields } },
        };

        /// Unity serializes fields, not properties: public or [SerializeField], not [NonSerialized],
        /// and no object references.
        static void UnityFields(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object || info.Type.IsPrimitive) return;
            Type type = info.Type;
            info.Properties.Clear();
            if (!type.IsValueType) info.CreateObject = () => Activator.CreateInstance(type, true);
            foreach (FieldInfo f in Runtime.JsonFields(type))
            {
                FieldInfo field = f;
                JsonPropertyInfo p = info.CreateJsonPropertyInfo(field.FieldType, field.Name);
                p.Get = o => field.GetValue(o);
                p.Set = (o, v) => field.SetValue(o, v);
                info.Properties.Add(p);
            }
        }

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            // As Unity: a bare array is no object, and gives an empty one.
            if (obj.GetType().IsArray) return "{}";
            return JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions(options) { WriteIndented = prettyPrint });
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (type.IsArray) throw new ArgumentException("JSON must represent an object type.");
            return JsonSerializer.Deserialize(json, type, options);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            using JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            foreach (FieldInfo f in Runtime.JsonFields(objectToOverwrite.GetType()))
                if (doc.RootElement.TryGetProperty(f.Name, out JsonElement v))
                    f.SetValue(objectToOverwrite, v.Deserialize(f.FieldType, options));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal Scene(string name) { this.name = name ?? ""; }
        public string name { get; }
        public int buildIndex => Runtime.SceneIndex(name);
        /// <summary>
        /// Every Scene reports itself loaded, with a path under Assets/Scenes built from its name,
        /// and GetSceneByName gives a valid scene for any non-empty name, unlike Unity, which gives
        /// an invalid scene for a name that is not loaded and reports each scene's real path.
        /// </summary>
        public bool isLoaded => true;
        public string path => "Assets/Scenes/" + name + ".unity";
        public bool IsValid() => name.Length > 0;
        public GameObject[] GetRootGameObjects()
        {
            string n = name;
            return Runtime.SceneObjects().Where(g => g.transform.parent == null && g.scene.name == n).ToArray();
        }
    }

    public static class SceneManager
    {
        public static int sceneCount => 1;
        public static int sceneCountInBuildSettings => Runtime.SceneCount;
        public static Scene GetActiveScene() => new Scene(Runtime.ActiveScene);
        public static Scene GetSceneByName(string name) => new Scene(name);
        public static void LoadScene(string sceneName) => Runtime.RequestScene(Runtime.SceneIndex(sceneName), sceneName);
        public static void LoadScene(int sceneBuildIndex) => Runtime.RequestScene(sceneBuildIndex, "#" + sceneBuildIndex);
        /// <summary>
        /// The load mode is ignored, so Additive loads like Single here, and sceneCount stays 1,
        /// unlike Unity, which adds the scene to those already open and counts them all.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadScene(sceneName);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => LoadScene(sceneBuildIndex);
        public static AsyncOperation LoadSceneAsync(string sceneName) { LoadScene(sceneName); return new AsyncOperation(); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { LoadScene(sceneBuildIndex); return new AsyncOperation(); }
    }
}
