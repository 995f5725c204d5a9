// Stand-in for the Unity engine's player loop: it keeps the one world of objects, loads and reloads the
// scene that the host builds, and runs fixed 1/60 s frames with the engine's order of messages (Awake,
// OnEnable, Start, FixedUpdate, physics, Update, Invoke and coroutines, LateUpdate, OnGUI, Destroy).
// The public members here are the host's (example/ and the tests): the game itself never calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal sealed class Timer
        {
            internal readonly MonoBehaviour owner;
            internal readonly string method;
            internal readonly float due;
            internal Timer(MonoBehaviour owner, string method, float due) { this.owner = owner; this.method = method; this.due = due; }
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Timer> invokes = new List<Timer>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        private static readonly List<Coroutine> routines = new List<Coroutine>();
        private static readonly List<(Object target, float due)> destroys = new List<(Object, float)>();
        private static readonly List<Action> later = new List<Action>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static Action buildScene;
        private static bool building = true;
        internal static string sceneName;
        internal static bool loadPending;

        /// <summary>The phone has no connection while this is set.</summary>
        public static bool Offline;
        /// <summary>What the game's callbacks threw, as the engine's console would list it.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        /// <summary>The labels that OnGUI drew in the last frame.</summary>
        public static IReadOnlyList<string> Labels => GUI.shown;
        public static IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed);

        /// <summary>Forgets the whole world, as a new start of the app would, and keeps files in dataPath.</summary>
        public static void Reset(string dataPath)
        {
            foreach (Object o in objects.Concat<Object>(components).Concat(prefabs.Values)) o.destroyed = true;
            objects.Clear(); components.Clear(); invokes.Clear(); routines.Clear(); destroys.Clear(); later.Clear(); prefabs.Clear();
            Errors.Clear();
            building = true;
            loadPending = false;
            Offline = false;
            Directory.CreateDirectory(dataPath);
            Application.persistentDataPath = dataPath;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            Resources.Reset();
            Physics2D.Reset();
            GUI.Reset();
            SceneManager.Reset();
            Services.Reset();
        }

        /// <summary>Keeps root as an asset under name: out of the scene, never awakened, copied by Instantiate.</summary>
        public static void RegisterPrefab(string name, GameObject root)
        {
            Detach(root);
            prefabs[name] = root;
        }

        internal static void Detach(GameObject go)
        {
            go.asset = true;
            objects.Remove(go);
            components.RemoveAll(c => c.gameObject == go);
            foreach (Transform child in go.transform.children) Detach(child.gameObject);
        }

        internal static GameObject Prefab(string name) => prefabs.TryGetValue(name, out GameObject prefab) ? prefab : null;

        /// <summary>Loads the first scene: build creates its objects, then they are awakened.</summary>
        public static void LoadScene(string name, Action build)
        {
            sceneName = name;
            buildScene = build;
            Load();
        }

        private static void Load()
        {
            foreach (GameObject root in objects.Where(o => o.transform.parent == null && !o.keep && !o.destroyed).ToList()) DestroyNow(root);
            Purge();
            building = true;
            try { buildScene(); }
            finally { building = false; }
            foreach (Component c in components.ToArray()) Refresh(c);
            DestroyDue();
            Guard(SceneManager.Loaded);
        }

        /// <summary>Runs one frame of 1/60 s.</summary>
        public static void Frame()
        {
            Time.Advance();
            Action[] answers = later.ToArray();
            later.Clear();
            foreach (Action answer in answers) Guard(answer);
            foreach (Component c in components.ToArray())
            {
                if (!c.live || c.started || c.destroyed) continue;
                c.started = true;
                Send(c, "Start");
            }
            // Here FixedUpdate and physics run exactly once per frame; Unity runs them as often as
            // the fixed timestep fits into the game time passed, zero or several times.
            if (Time.timeScale > 0)
            {
                Broadcast("FixedUpdate");
                Physics2D.Step(Time.deltaTime);
            }
            Broadcast("Update");
            foreach (Timer timer in invokes.Where(t => t.due <= Time.time).OrderBy(t => t.due).ToList())
            {
                invokes.Remove(timer);
                if (timer.owner) Send(timer.owner, timer.method);
            }
            foreach (Coroutine routine in routines.ToArray())
            {
                if (routine.done) continue;
                if (!routine.owner || !routine.owner.gameObject.activeInHierarchy) routine.done = true;
                else if (routine.ready()) Step(routine);
            }
            routines.RemoveAll(r => r.done);
            Broadcast("LateUpdate");
            GUI.drawing.Clear();
            Broadcast("OnGUI");
            GUI.shown = GUI.drawing.ToList();
            DestroyDue();
            if (loadPending)
            {
                loadPending = false;
                Load();
            }
            Input.EndFrame();
        }

        /// <summary>Runs frames until the given seconds of frame time have passed.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Mathf.RoundToInt(seconds * 60); i++) Frame();
        }

        /// <summary>The player's finger on the game area: down starts a touch, up ends it.</summary>
        public static void Touch(bool down) => Input.Set(down);

        /// <summary>a and b meet in the next physics step; false when they can't (no collider, not on screen, kept apart).</summary>
        public static bool Contact(GameObject a, GameObject b)
        {
            Physics2D.pending.Add((a, b));
            return Physics2D.CanMeet(a, b);
        }

        /// <summary>The contact of a and b ends.</summary>
        public static bool Leave(GameObject a, GameObject b) => Physics2D.Part(a, b);

        /// <summary>The app goes to the background (true) or comes back (false).</summary>
        public static void ApplicationPause(bool paused) => Broadcast("OnApplicationPause", false, paused);

        public static void Quit() => Broadcast("OnApplicationQuit", false);

        internal static void Later(Action answer) => later.Add(answer);

        private static void Broadcast(string message, bool startedOnly = true, params object[] args)
        {
            foreach (Component c in components.ToArray())
                if (c.live && !c.destroyed && (c.started || !startedOnly)) Send(c, message, args);
        }

        internal static void SendAll(GameObject go, string message, object arg)
        {
            foreach (Component c in go.components.ToArray())
                if (c.awoken && !c.destroyed) Send(c, message, arg);
        }

        internal static void Send(Component c, string message, params object[] args)
        {
            if (!(c is MonoBehaviour)) return;
            Type type = c.GetType();
            if (!methods.TryGetValue((type, message, args.Length), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                              .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                methods[(type, message, args.Length)] = method;
            }
            if (method == null) return;
            Guard(() =>
            {
                if (method.Invoke(c, args) is IEnumerator routine) StartCoroutine((MonoBehaviour)c, routine);
            });
        }

        /// <summary>Runs game code as the engine does: what it throws is logged and the frame goes on.</summary>
        public static bool Guard(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Errors.Add(e);
                Console.WriteLine(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
                return false;
            }
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = go;
            go.components.Add(c);
            if (!go.asset) components.Add(c);
            Refresh(c);
            return c;
        }

        /// <summary>Brings Awake, OnEnable and OnDisable in line with the object's activity and the behaviour's flag.</summary>
        internal static void Refresh(Component c)
        {
            GameObject go = c.gameObject;
            if (building || go.asset || c.destroyed) return;
            if (go.activeInHierarchy && !c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            bool live = go.activeInHierarchy && c.awoken && !c.destroyed && (!(c is Behaviour b) || b.enabled);
            if (live == c.live) return;
            c.live = live;
            Send(c, live ? "OnEnable" : "OnDisable");
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.active == value) return;
            go.active = value;
            RefreshTree(go);
        }

        private static void RefreshTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) Refresh(c);
            foreach (Transform child in go.transform.children.ToArray()) RefreshTree(child.gameObject);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            routines.Add(co);
            Step(co);
            return co;
        }

        private static void Step(Coroutine co)
        {
            while (true)
            {
                IEnumerator top = co.stack.Peek();
                bool more = false;
                if (!Guard(() => more = top.MoveNext()))
                {
                    co.done = true;
                    return;
                }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count > 0) continue;
                    co.done = true;
                    return;
                }
                switch (top.Current)
                {
                    case IEnumerator inner:
                        co.stack.Push(inner);
                        continue;
                    case WaitForSeconds wait:
                        float due = Time.time + wait.seconds;
                        co.ready = () => Time.time >= due;
                        return;
                    case WaitForSecondsRealtime wait:
                        float realDue = Time.realtimeSinceStartup + wait.seconds;
                        co.ready = () => Time.realtimeSinceStartup >= realDue;
                        return;
                    case Coroutine other:
                        co.ready = () => other.done;
                        return;
                    // Any other yielded value, null included, resumes in the next frame's
                    // coroutine pass here; in Unity some yield instructions, such as
                    // WaitForEndOfFrame, resume at other points of the frame.
                    default:
                        int frame = Time.frameCount;
                        co.ready = () => Time.frameCount > frame;
                        return;
                }
            }
        }

        internal static void Destroy(Object target, float delay)
        {
            if (target) destroys.Add((target, Time.time + delay));
        }

        private static void DestroyDue()
        {
            foreach (var entry in destroys.Where(d => d.due <= Time.time).ToList())
            {
                destroys.Remove(entry);
                DestroyNow(entry.target);
            }
            Purge();
        }

        /// <summary>
        /// No OnDestroy message is sent here, unlike Unity, which calls OnDestroy on the components
        /// of a destroyed object.
        /// </summary>
        private static void DestroyNow(Object target)
        {
            if (!target) return;
            if (target is GameObject go)
            {
                go.active = false;
                RefreshTree(go);
                go.transform.parent?.children.Remove(go.transform);
                MarkDestroyed(go);
            }
            else if (target is Component c)
            {
                if (c.live) Send(c, "OnDisable");
                c.live = false;
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else target.destroyed = true;
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        private static void Purge()
        {
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
        }

        /// <summary>
        /// Copies the whole hierarchy; references inside the copy (fields, lists, arrays, dictionaries)
        /// point at the copies, others stay as they are. The copy is awakened as a whole.
        /// </summary>
        internal static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool wasBuilding = building;
            building = true;
            GameObject copy;
            try
            {
                copy = Copy(source, null, map);
                // Every instance field is copied here, private and non-serialized ones too,
                // whereas Unity's Instantiate copies only serialized fields and leaves the others
                // at their initial values.
                foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
                    for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                        foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            field.SetValue(pair.Value, MapValue(field.GetValue(pair.Key), map));
            }
            finally { building = wasBuilding; }
            RefreshTree(copy);
            return (T)map[original];
        }

        private static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            // The copy keeps the source's name here; Unity's Instantiate adds "(Clone)" to the
            // root's name.
            GameObject go = new GameObject(source.name) { tag = source.tag, active = source.active };
            go.transform.parentTransform = parent;
            parent?.children.Add(go.transform);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.rotation = source.transform.rotation;
            go.transform.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)).ToList()) map[c] = AddComponent(go, c.GetType());
            foreach (Transform child in source.transform.children) Copy(child.gameObject, go.transform, map);
            return go;
        }

        private static object MapValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out Object copy) ? copy : o;
                case Array array:
                    Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(MapValue(array.GetValue(i), map), i);
                    return newArray;
                case IDictionary dictionary:
                    IDictionary newDictionary = (IDictionary)Activator.CreateInstance(value.GetType());
                    foreach (DictionaryEntry entry in dictionary) newDictionary[MapValue(entry.Key, map)] = MapValue(entry.Value, map);
                    return newDictionary;
                case IList list when value.GetType().IsGenericType:
                    IList newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(MapValue(item, map));
                    return newList;
                // Other reference values, such as instances of plain serializable classes, stay
                // shared by original and copy here, whereas Unity gives the copy its own.
                default:
                    return value;
            }
        }
    }
}
