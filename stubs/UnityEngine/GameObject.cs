// Stand-in for UnityEngine.GameObject (engine stand-in, see README): a named node of the scene with its
// components. SetActive runs Awake (first activation), OnEnable and OnDisable as Unity does; Find looks
// up active objects by name or by an "a/b/c" path; SendMessage calls a method by name (private ones
// too) on every script of the object.
// Placeholder objects (made from a blank prefab that Resources.Load handed out, and the children such an
// object makes) stand for art whose content is missing: GetComponent<T>() and GetComponentInChildren<T>()
// add T when it is missing (but not a sibling of a game script it holds, see CanGrow), and transform.Find
// makes the children it is asked for.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_placeholder;
        internal bool m_asset;
        internal bool m_dontDestroyOnLoad;
        readonly Transform m_transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_asset = asset;
            m_placeholder = asset;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            if (!asset) Engine.Register(this);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed || m_asset || !m_activeSelf) return false;
                Transform p = m_transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value || m_destroyed) return;
            Engine.ChangeHierarchy(this, () => m_activeSelf = value);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return m_transform;
            return this.AddComponentWired(componentType, 0);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
                if (!c.m_destroyed && c is T t) return t;
            if (CanGrow(typeof(T))) return (T)(object)AddComponent(typeof(T));
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
                if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            if (CanGrow(type)) return AddComponent(type);
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_components)
                if (!c.m_destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T found = FindInChildren<T>(this);
            if (found == null && CanGrow(typeof(T))) return (T)(object)AddComponent(typeof(T));
            return found;
        }

        static T FindInChildren<T>(GameObject go)
        {
            if (!go.activeInHierarchy) return default(T);
            foreach (Component c in go.m_components)
                if (!c.m_destroyed && c is T t) return t;
            foreach (Transform child in go.m_transform.m_children)
            {
                T found = FindInChildren<T>(child.gameObject);
                if (found != null) return found;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.m_components)
                if (!c.m_destroyed && c is T t) list.Add(t);
            foreach (Transform child in go.m_transform.m_children)
                Collect(child.gameObject, includeInactive, list);
        }

        // A placeholder grows what is asked of it, but as a prefab carries one game script of a family: one
        // that holds a script whose base class is a game class does not grow a sibling of it (the same
        // base), e.g. a list node is either its "win" or its "defeat" kind.
        bool CanGrow(Type t)
        {
            if (!m_placeholder || !CanAddType(t)) return false;
            if (t.BaseType.Assembly == typeof(GameObject).Assembly) return true;
            foreach (Component c in m_components)
                if (!c.m_destroyed && c.GetType().BaseType == t.BaseType) return false;
            return true;
        }

        internal static bool CanAddType(Type t)
        {
            return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Component) && t != typeof(Transform);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in m_components.ToArray())
            {
                if (c.m_destroyed || !(c is MonoBehaviour mb)) continue;
                if (Messages.Call(mb, methodName, value)) received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            string[] path = name.Trim('/').Split('/');
            bool fromRoot = name.StartsWith("/");
            foreach (GameObject go in Engine.Objects())
            {
                if (!go.activeInHierarchy || go.name != path[path.Length - 1]) continue;
                Transform t = go.transform;
                int i = path.Length - 1;
                while (i > 0 && t.parent != null && t.parent.name == path[i - 1]) { t = t.parent; --i; }
                if (i == 0 && (!fromRoot || t.parent == null)) return go;
            }
            return null;
        }
    }
}
