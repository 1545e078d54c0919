// Stands in for UnityEngine.GameObject: components, activation (Awake/OnEnable/OnDisable run by
// UnityEngine.StandIn.Runtime), layers, tags and GameObject.Find over active objects.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        internal bool asset;
        internal bool keptOnLoad;
        internal string sceneName;
        readonly Transform ownTransform;

        public int layer;
        /// <summary>
        /// Any string may be set, compared and searched for as a tag here, unlike Unity, where
        /// setting, comparing or finding by a tag not defined in the project's tag list raises an
        /// error.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Every object gets a RectTransform here, so GetComponent<RectTransform>() is never
            // null, unlike Unity, where ordinary objects carry a plain Transform and only UI
            // objects a RectTransform.
            ownTransform = new RectTransform();
            ownTransform.owner = this;
            this.components.Add(ownTransform);
            Runtime.Register(this);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform => ownTransform;
        public GameObject gameObject => this;
        public bool activeSelf => activeFlag;
        public bool activeInHierarchy => !destroyed && activeFlag && (ownTransform.parent == null ? !asset : ownTransform.parent.gameObject.activeInHierarchy);
        public bool isStatic { get; set; }
        public Scene scene => new Scene(keptOnLoad || ownTransform.root.gameObject.keptOnLoad ? "DontDestroyOnLoad" : ownTransform.root.gameObject.sceneName);

        /// Active through the activeSelf chain; for prefab assets too.
        internal bool activeChain => activeFlag && (ownTransform.parent == null || ownTransform.parent.gameObject.activeChain);
        internal bool isAsset => ownTransform.root.gameObject.asset;

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            bool before = activeInHierarchy;
            activeFlag = value;
            Runtime.ActivationChanged(this, before);
        }

        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            // Adding any Transform type, RectTransform included, gives back the existing transform
            // here, unlike Unity, which replaces a plain Transform when a RectTransform is added.
            if (typeof(Transform).IsAssignableFrom(type)) return ownTransform;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type need in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (need != null && !need.IsAbstract && GetComponent(need) == null) AddComponent(need);
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            Runtime.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public Component GetComponent(string type) => components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();
        public Component[] GetComponents(Type type) => components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();

        IEnumerable<GameObject> Descendants(bool includeInactive)
        {
            if (!includeInactive && !activeChain) yield break;
            yield return this;
            foreach (Transform child in ownTransform.children.ToList())
                foreach (GameObject go in child.gameObject.Descendants(includeInactive))
                    yield return go;
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
        public Component GetComponentInChildren(Type type, bool includeInactive) => Descendants(includeInactive).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        public Component[] GetComponentsInChildren(Type type) => GetComponentsInChildren(type, false);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) => Descendants(includeInactive).SelectMany(g => g.GetComponents(type)).ToArray();

        IEnumerable<GameObject> Ancestors(bool includeInactive)
        {
            for (Transform t = ownTransform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeChain) yield return t.gameObject;
        }

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive) => (T)(object)GetComponentInParent(typeof(T), includeInactive);
        public Component GetComponentInParent(Type type) => GetComponentInParent(type, false);
        public Component GetComponentInParent(Type type, bool includeInactive) => Ancestors(includeInactive).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
        public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);
        public T[] GetComponentsInParent<T>(bool includeInactive) => Ancestors(includeInactive).SelectMany(g => g.GetComponents(typeof(T))).Cast<T>().ToArray();

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Runtime.SendMessage(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, object value) => BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver);
        /// <summary>
        /// The options argument is ignored, and no error is logged when no object receives the
        /// message, unlike Unity, which logs one under RequireReceiver.
        /// </summary>
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
        {
            foreach (GameObject go in Descendants(false).ToList()) Runtime.SendMessage(go, methodName, value);
        }

        /// Finds an active object by name, or by a path of names ("A/B/C", "/Root/B" from a root).
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            bool fromRoot = name.StartsWith("/");
            string[] path = parts.Where(p => p.Length > 0).ToArray();
            if (path.Length == 0) return null;
            foreach (GameObject go in Runtime.SceneObjects())
            {
                if (!go.activeInHierarchy || go.name != path[path.Length - 1]) continue;
                Transform t = go.transform;
                bool match = true;
                for (int i = path.Length - 2; i >= 0; i--)
                {
                    t = t.parent;
                    if (t == null || t.name != path[i]) { match = false; break; }
                }
                if (match && (!fromRoot || t.parent == null)) return go;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag) => Runtime.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Runtime.SceneObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public Type m_Type1;
        public Type m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }
}
