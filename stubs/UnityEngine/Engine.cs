// The engine stand-in's own control (not part of Unity's API): the one static class through which the
// host program (player/) and the tests step frames, press keys, set the Resources and PlayerPrefs
// folders and seed Random. Everything else here runs the game's scripts as the Unity player would:
// a frame calls Start (once, before the first Update), FixedUpdate, Update, due Invokes, coroutines and
// placeholder animation events; at the end of the frame Destroy takes effect and a scene load requested
// by SceneManager.LoadScene is carried out. Time is simulated: every frame lasts 1/60 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour mb, string method, float time)> s_invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(Object obj, float time)> s_destroys = new List<(Object, float)>();
        static readonly Dictionary<Animator, (string state, int frame)> s_animatorEvents = new Dictionary<Animator, (string, int)>();
        static string s_pendingScene;

        /// <summary>Folder the data files of Resources.Load come from (default: Resources beside the program).</summary>
        public static string ResourcesFolder
        {
            get { return Resources.s_folder; }
            set { Resources.SetFolder(value); }
        }

        /// <summary>Folder PlayerPrefs keep their file in; setting it reloads the prefs from there.</summary>
        public static string PrefsFolder
        {
            get { return PlayerPrefs.s_folder; }
            set { PlayerPrefs.SetFolder(value); }
        }

        /// <summary>The host's builder of a loaded scene's objects, called before sceneLoaded is raised.</summary>
        public static Action<string> SceneBuilder { get; set; }

        /// <summary>Seeds UnityEngine.Random.</summary>
        public static void Seed(int seed) { Random.InitState(seed); }

        /// <summary>Presses and releases a key: down on the next frame, up on the one after.</summary>
        public static void PressKey(KeyCode key) { Input.Press(key); }

        /// <summary>True once Application.Quit has been called.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            Time.Advance(FrameTime);
            Input.NextFrame();

            MonoBehaviour[] snapshot = s_behaviours.ToArray();
            foreach (MonoBehaviour mb in snapshot)
            {
                if (mb.m_started || !mb.isActiveAndEnabled) continue;
                mb.m_started = true;
                Messages.Call(mb, "Start");
            }
            // FixedUpdate runs exactly once per frame here, right after the Start pass. Unity
            // calls it on its own fixed timestep instead, so it may run zero, one or several times
            // in a frame.
            foreach (MonoBehaviour mb in snapshot)
                if (mb.m_started && mb.isActiveAndEnabled) Messages.Call(mb, "FixedUpdate");
            foreach (MonoBehaviour mb in snapshot)
                if (mb.m_started && mb.isActiveAndEnabled) Messages.Call(mb, "Update");

            // No LateUpdate is sent: Unity calls LateUpdate on every active, enabled script after
            // all Update calls, but here the frame goes straight on to Invokes, coroutines and
            // animator events.
            RunInvokes();
            RunCoroutines();
            RunAnimatorEvents();
            EndOfFrame();
        }

        /// <summary>Runs frames for the given simulated seconds.</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames && !QuitRequested; ++i) Step();
        }

        /// <summary>Sends a message to every live script, as Unity does for OnApplicationPause/Quit.</summary>
        internal static void Broadcast(string message, object arg = null)
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
                if (!mb.m_destroyed && mb.m_gameObject.activeInHierarchy) Messages.Call(mb, message, arg);
        }

        // ---------------------------------------------------------------- objects

        internal static void Register(GameObject go) { s_objects.Add(go); }

        internal static IEnumerable<GameObject> Objects()
        {
            foreach (GameObject go in s_objects.ToArray())
                if (!go.m_destroyed) yield return go;
        }

        internal static IEnumerable<Object> LiveObjects()
        {
            foreach (GameObject go in Objects())
            {
                yield return go;
                foreach (Component c in go.m_components.ToArray())
                    if (!c.m_destroyed) yield return c;
            }
        }

        /// <summary>Every active object of the scene, roots first then their children (for the host's listing).</summary>
        public static IEnumerable<GameObject> ActiveObjects()
        {
            foreach (GameObject go in Objects())
                if (go.transform.parent == null)
                    foreach (GameObject g in Walk(go))
                        if (g.activeInHierarchy) yield return g;
        }

        static IEnumerable<GameObject> Walk(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.m_children.ToArray())
                foreach (GameObject g in Walk(child.gameObject)) yield return g;
        }

        internal static void Attached(Component c)
        {
            if (c is MonoBehaviour mb && !mb.m_registered)
            {
                mb.m_registered = true;
                s_behaviours.Add(mb);
            }
        }

        /// <summary>Runs a change of activeSelf or parent, then Awake/OnEnable/OnDisable where the change
        /// made an object become active or inactive in the hierarchy.</summary>
        internal static void ChangeHierarchy(GameObject go, Action change)
        {
            List<GameObject> tree = new List<GameObject>(Walk(go));
            bool[] before = tree.ConvertAll(g => g.activeInHierarchy).ToArray();
            change();
            for (int i = 0; i < tree.Count; ++i)
            {
                GameObject g = tree[i];
                if (g.m_destroyed) continue;
                bool now = g.activeInHierarchy;
                if (now == before[i]) continue;
                foreach (Component c in g.m_components.ToArray())
                {
                    if (c.m_destroyed || g.activeInHierarchy != now) continue;
                    if (now) Activate(c);
                    else Deactivate(c);
                }
                if (!now) StopCoroutines(g);
            }
        }

        /// <summary>Awake on first activation, then OnEnable if enabled.</summary>
        internal static void Activate(Component c)
        {
            if (!c.m_awoken)
            {
                c.m_awoken = true;
                if (c is MonoBehaviour mb) Messages.Call(mb, "Awake");
            }
            if (c.m_destroyed || !c.m_gameObject.activeInHierarchy) return;
            if (c is Behaviour b && b.enabled) Enable(b);
            else if (!(c is Behaviour)) c.EngineEnable();
        }

        static void Deactivate(Component c)
        {
            if (c is Behaviour b && b.enabled && c.m_awoken) Disable(b);
        }

        internal static void Enable(Behaviour b)
        {
            b.EngineEnable();
            if (b is MonoBehaviour mb) Messages.Call(mb, "OnEnable");
        }

        internal static void Disable(Behaviour b)
        {
            b.EngineDisable();
            if (b is MonoBehaviour mb) Messages.Call(mb, "OnDisable");
        }

        // ---------------------------------------------------------------- destroy and scenes

        internal static void QueueDestroy(Object obj, float delay)
        {
            s_destroys.Add((obj, Time.time + delay));
        }

        static void EndOfFrame()
        {
            foreach ((Object obj, float time) d in s_destroys.ToArray())
            {
                if (d.time > Time.time) continue;
                s_destroys.Remove(d);
                DestroyNow(d.obj);
            }
            if (s_pendingScene != null)
            {
                string scene = s_pendingScene;
                s_pendingScene = null;
                foreach (GameObject go in Objects())
                    if (go.transform.parent == null && !go.m_dontDestroyOnLoad) DestroyNow(go);
                SceneManagement.SceneManager.Loaded(scene);
            }
            s_objects.RemoveAll(g => g.m_destroyed);
            s_behaviours.RemoveAll(b => b.m_destroyed);
            s_coroutines.RemoveAll(c => c.m_done);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                List<GameObject> tree = new List<GameObject>(Walk(go));
                if (go.activeInHierarchy) go.SetActive(false);
                foreach (GameObject g in tree)
                    foreach (Component c in g.m_components.ToArray())
                        DestroyComponent(c);
                go.transform.AttachTo(null);
                foreach (GameObject g in tree) g.m_destroyed = true;
            }
            else if (obj is Component c)
            {
                // Destroying a Transform here destroys its whole GameObject. Unity instead logs an
                // error that a Transform cannot be destroyed and leaves the object as it is.
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is Behaviour b && b.isActiveAndEnabled && c.m_awoken) Disable(b);
                DestroyComponent(c);
                c.m_gameObject.m_components.Remove(c);
            }
            else obj.m_destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_destroyed) return;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                CancelInvoke(mb, null);
                if (mb.m_awoken) Messages.Call(mb, "OnDestroy");
            }
            c.m_destroyed = true;
        }

        internal static void RequestScene(string name) { s_pendingScene = name; }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            if (owner.m_destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                co.m_done = true;
                return co;
            }
            s_coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            try
            {
                if (!co.m_routine.MoveNext()) { co.m_done = true; return; }
            }
            catch (Exception e)
            {
                co.m_done = true;
                Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
                return;
            }
            object yielded = co.m_routine.Current;
            co.m_waitFor = null;
            co.m_resumeTime = 0f;
            // Any yielded value other than WaitForSeconds, a Coroutine or an IEnumerator, null
            // included, resumes on the next frame. In Unity, instructions such as
            // WaitForEndOfFrame or an AsyncOperation have resume points of their own.
            co.m_resumeFrame = Time.frameCount + 1;
            if (yielded is WaitForSeconds w) co.m_resumeTime = Time.time + w.m_seconds;
            else if (yielded is Coroutine c) co.m_waitFor = c;
            else if (yielded is IEnumerator nested && !co.m_owner.m_destroyed) co.m_waitFor = co.m_owner.StartCoroutine(nested);
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (co.m_done) continue;
                if (co.m_owner.m_destroyed) { co.m_done = true; continue; }
                if (Time.frameCount < co.m_resumeFrame || Time.time < co.m_resumeTime) continue;
                if (co.m_waitFor != null && !co.m_waitFor.m_done) continue;
                Advance(co);
            }
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in s_coroutines)
                if (co.m_owner == (object)mb) co.m_done = true;
        }

        static void StopCoroutines(GameObject go)
        {
            foreach (Coroutine co in s_coroutines)
                if (co.m_owner.m_gameObject == go) co.m_done = true;
        }

        // ---------------------------------------------------------------- invoke

        internal static void AddInvoke(MonoBehaviour mb, string method, float delay)
        {
            s_invokes.Add((mb, method, Time.time + delay));
        }

        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            s_invokes.RemoveAll(i => i.mb == (object)mb && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach ((MonoBehaviour mb, string method, float time) inv in s_invokes.ToArray())
            {
                if (inv.time > Time.time || !s_invokes.Remove(inv)) continue;
                if (inv.mb.m_destroyed) continue;
                if (!Messages.Call(inv.mb, inv.method))
                    Debug.LogError("Trying to Invoke method: " + inv.mb.GetType().Name + "." + inv.method + " couldn't be called.");
            }
        }

        // ---------------------------------------------------------------- animator events

        internal static void QueueAnimatorEvent(Animator animator, string state)
        {
            s_animatorEvents[animator] = (state, Time.frameCount + 1);
        }

        static void RunAnimatorEvents()
        {
            foreach (KeyValuePair<Animator, (string state, int frame)> e in new List<KeyValuePair<Animator, (string, int)>>(s_animatorEvents))
            {
                if (e.Value.frame > Time.frameCount) continue;
                s_animatorEvents.Remove(e.Key);
                if (e.Key.isActiveAndEnabled)
                    e.Key.gameObject.SendMessage(Animator.EventMethod, e.Value.state, SendMessageOptions.DontRequireReceiver);
            }
        }

        // ---------------------------------------------------------------- placeholder wiring

        const int WiredArrayLength = 10;

        /// <summary>As the missing prefab or scene would have wired them: a new component's null public or
        /// [SerializeField] fields of a component or GameObject type get blank (placeholder) child objects;
        /// arrays of them, and arrays of [Serializable] classes holding them, get WiredArrayLength entries.
        /// A GameObject field's child starts inactive (scripts hold such objects to show them); a
        /// component field's child is active. Other [Serializable] class, array and list fields are made
        /// empty instead of null, as Unity's deserializer leaves them.</summary>
        static void Wire(object target, Transform holder, int depth)
        {
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f) || f.GetValue(target) != null) continue;
                    object value = Make(f.FieldType, f.Name, holder, depth);
                    if (value != null) f.SetValue(target, value);
                }
            }
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) return false;
            return f.IsPublic || f.GetCustomAttribute<SerializeField>() != null;
        }

        static bool Holds(Type t)
        {
            return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
        }

        static bool SerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null;
        }

        static object Make(Type type, string name, Transform holder, int depth)
        {
            if (Holds(type))
            {
                if (depth > 3 || (type != typeof(GameObject) && type != typeof(Transform) && !GameObject.CanAddType(type))) return null;
                GameObject go = new GameObject(name);
                go.m_placeholder = true;
                go.transform.AttachTo(holder);
                if (type == typeof(GameObject))
                {
                    go.m_activeSelf = false;
                    return go;
                }
                return type == typeof(Transform) ? go.transform : go.AddComponentWired(type, depth + 1);
            }
            if (type.IsArray)
            {
                Type e = type.GetElementType();
                bool filled = Holds(e) || (SerializableClass(e) && HoldsObjects(e));
                Array a = Array.CreateInstance(e, filled ? WiredArrayLength : 0);
                for (int i = 0; filled && i < a.Length; ++i)
                    a.SetValue(Make(e, name + "-" + i, holder, depth), i);
                return a;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return Activator.CreateInstance(type);
            if (SerializableClass(type))
            {
                object o = Activator.CreateInstance(type, true);
                Wire(o, holder, depth);
                return o;
            }
            return null;
        }

        static bool HoldsObjects(Type t)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (Holds(f.FieldType) || (f.FieldType.IsArray && Holds(f.FieldType.GetElementType()))) return true;
            return false;
        }

        /// <summary>
        /// This differs from Unity's AddComponent, which leaves object reference fields null. Here
        /// Wire fills them with placeholder children before Attached and Activate run, so Awake and
        /// OnEnable already see them.
        /// </summary>
        internal static Component AddComponentWired(this GameObject go, Type type, int depth)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = go;
            go.m_components.Add(c);
            Wire(c, go.transform, depth);
            Attached(c);
            if (go.activeInHierarchy) Activate(c);
            return c;
        }
    }
}
