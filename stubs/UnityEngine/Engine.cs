// Not Unity: the headless engine that does Unity's part for the host. It keeps the scene's
// objects, runs their messages one 1/30 s frame at a time and loads scenes registered by name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        static readonly List<Object> toDestroy = new List<Object>();
        static List<Action> nextFrame = new List<Action>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static string pendingScene;
        static AsyncOperation pendingOperation;

        public static int frameCount;
        public static string loadedScene;

        public static IEnumerable<GameObject> GameObjects
        {
            get { return objects.ToArray(); }
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static void NextFrame(Action action)
        {
            nextFrame.Add(action);
        }

        // Destroys every object, then builds the named scene.
        public static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name)) throw new ArgumentException("No scene named " + name);
            // Every object hears OnDisable and OnDestroy while all of them still stand, then all go.
            foreach (var mb in behaviours.ToArray())
            {
                if (!mb.awoken) continue;
                if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                mb.StopAllCoroutines();
                Call(mb, "OnDestroy");
            }
            foreach (var go in objects)
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            colliders.Clear();
            toDestroy.Clear();
            // Answers still on their way were meant for the objects that are gone.
            nextFrame.Clear();
            loadedScene = name;
            scenes[name]();
        }

        internal static AsyncOperation LoadLater(string name)
        {
            pendingScene = name;
            pendingOperation = new AsyncOperation();
            return pendingOperation;
        }

        public static void Step()
        {
            frameCount++;
            Time.Advance();
            var actions = nextFrame;
            nextFrame = new List<Action>();
            foreach (var action in actions)
            {
                try { action(); } catch (Exception e) { Report(e); }
            }
            foreach (var mb in behaviours.ToArray())
            {
                if (!mb.started && mb.awoken && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            // FixedUpdate runs once per step, in step with Update, whereas Unity runs it zero or
            // more times per frame on its own fixed timestep.
            Run("FixedUpdate");
            Run("Update");
            TickCoroutines(false);
            Physics.TriggerPass();
            Run("LateUpdate");
            // OnGUI gets one call per step, while Unity calls it several times a frame, once for
            // each GUI event such as layout and repaint.
            Run("OnGUI");
            GUILayout.EndFrame();
            TickCoroutines(true);
            foreach (var o in toDestroy.ToArray()) DestroyNow(o);
            toDestroy.Clear();
            Input.EndFrame();
            if (pendingScene != null)
            {
                var scene = pendingScene;
                var op = pendingOperation;
                pendingScene = null;
                LoadScene(scene);
                op.isDone = true;
            }
        }

        static void Run(string message)
        {
            foreach (var mb in behaviours.ToArray())
            {
                if (mb.started && mb.isActiveAndEnabled) Call(mb, message);
            }
        }

        static void TickCoroutines(bool endOfFrame)
        {
            foreach (var mb in behaviours.ToArray())
            {
                if (mb.coroutines.Count == 0 || mb.destroyed) continue;
                foreach (var co in mb.coroutines.ToArray()) co.Tick(endOfFrame);
            }
        }

        public static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Console.WriteLine("Exception: " + e);
        }

        static MethodInfo Find(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (methods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
                if (found != null) break;
            }
            methods[key] = found;
            return found;
        }

        // Calls a message by name on a behaviour, as Unity does, reporting what it throws.
        public static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            var m = Find(mb.GetType(), name, args.Length);
            if (m == null) return;
            try
            {
                var result = m.Invoke(mb, args);
                if (result is System.Collections.IEnumerator routine) mb.StartCoroutine(routine);
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        internal static Type FindType(string name)
        {
            if (types.TryGetValue(name, out var t)) return t;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try { all = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types.Where(x => x != null).ToArray(); }
                t = all.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
                if (t != null) break;
            }
            if (t == null) Debug.LogError("No component type named " + name);
            return types[name] = t;
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (c is Collider col) colliders.Add(col);
            if (c is Behaviour b && c.gameObject.activeInHierarchy) Wake(b);
        }

        static void Wake(Behaviour b)
        {
            if (b.destroyed || !b.gameObject.activeInHierarchy) return;
            var mb = b as MonoBehaviour;
            if (!b.awoken)
            {
                b.awoken = true;
                if (mb != null) Call(mb, "Awake");
            }
            if (mb != null && b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) Call(mb, "OnEnable");
        }

        // Works out which objects under t changed their active state and sends Awake, OnEnable
        // and OnDisable to their behaviours, parents first.
        internal static void RefreshActive(Transform t)
        {
            var changed = new List<GameObject>();
            Recompute(t, changed);
            foreach (var go in changed)
            {
                foreach (var c in go.components.ToArray())
                {
                    if (!(c is Behaviour b)) continue;
                    if (go.activeCached) Wake(b);
                    else if (b.awoken && b is MonoBehaviour mb)
                    {
                        if (b.enabled) Call(mb, "OnDisable");
                        mb.StopAllCoroutines();
                    }
                }
            }
        }

        static void Recompute(Transform t, List<GameObject> changed)
        {
            var go = t.gameObject;
            bool active = go.activeSelfFlag && !go.destroyed && (t.parent == null || t.parent.gameObject.activeCached);
            if (active != go.activeCached)
            {
                go.activeCached = active;
                changed.Add(go);
            }
            foreach (var child in t.children.ToArray()) Recompute(child, changed);
        }

        internal static IEnumerable<Component> ActiveComponents(Type type)
        {
            foreach (var go in objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.components)
                {
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
                }
            }
        }

        internal static void QueueDestroy(Object o)
        {
            if (!toDestroy.Contains(o)) toDestroy.Add(o);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToArray()) DestroyComponent(c);
                go.destroyed = true;
                go.activeCached = false;
                go.transform.SetParentRaw(null);
                objects.Remove(go);
            }
            else if (o is Component c)
            {
                if (c is Transform) return;
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                mb.StopAllCoroutines();
                if (mb.awoken) Call(mb, "OnDestroy");
                behaviours.Remove(mb);
            }
            if (c is Collider col) colliders.Remove(col);
            c.destroyed = true;
        }
    }

    public static class Time
    {
        public const float FrameTime = 1f / 30f;
        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// This follows the scaled frame time, unlike Unity, where fixedDeltaTime is a setting of
        /// its own (0.02 s by default) that timeScale leaves alone.
        /// </summary>
        public static float fixedDeltaTime { get { return deltaTime; } }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get { return Engine.frameCount; } }

        internal static void Advance()
        {
            unscaledDeltaTime = FrameTime;
            deltaTime = FrameTime * timeScale;
            time += deltaTime;
            // Real time gains a fixed 1/30 s per step instead of following the clock as it does in
            // Unity.
            realtimeSinceStartup += FrameTime;
        }
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only these keys exist, numbered from 0 in this order, while Unity's KeyCode gives
        /// Backspace 8 and A 97, so casts to or from int differ.
        /// </summary>
        None, Backspace, Delete, Tab, Return, Escape, Space, UpArrow, DownArrow, LeftArrow, RightArrow,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    // Input state is set by the host before a frame and read by the scripts during it.
    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly bool[] held = new bool[3], pressed = new bool[3];
        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetMouseButton(int button) { return held[button]; }
        public static bool GetMouseButtonDown(int button) { return pressed[button]; }

        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        public static void SetMouseButton(int button, bool down)
        {
            if (held[button] == down) return;
            held[button] = down;
            if (down) pressed[button] = true;
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            for (int i = 0; i < 3; i++) pressed[i] = false;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed, assignable sizes, where Unity reports the actual display.
        /// </summary>
        public static int width = 640;
        public static int height = 1136;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key) { return values.TryGetValue(key, out var v) && v is string s ? s : ""; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
        /// <summary>
        /// This does nothing, so values live only in memory and are lost when the process ends,
        /// unlike Unity, which writes them to disk.
        /// </summary>
        public static void Save() { }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void OpenURL(string url)
        {
            // This only logs the address, where Unity opens it in a browser.
            Debug.Log("OpenURL: " + url);
        }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            // The load is not spread over frames as in Unity: the whole scene is built at the end
            // of Step, and isDone turns true only then.
            return Engine.LoadLater(levelName);
        }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }

        public TextAsset(string text)
        {
            this.text = text;
        }
    }

    public static class Resources
    {
        // Reads Resources/<path>.json beside the assemblies.
        public static T Load<T>(string path) where T : Object
        {
            var file = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            // Any type but TextAsset gives null, unlike Unity, which loads every kind of asset
            // from a Resources folder.
            if (typeof(T) != typeof(TextAsset) || !System.IO.File.Exists(file)) return null;
            return (T)(Object)new TextAsset(System.IO.File.ReadAllText(file)) { name = path };
        }
    }

    public static class Random
    {
        /// <summary>
        /// This is seeded with 1, so each run repeats the same numbers, whereas Unity seeds its
        /// generator differently at each start.
        /// </summary>
        static System.Random rng = new System.Random(1);

        public static int seed
        {
            set { rng = new System.Random(value); }
        }

        public static float Range(float min, float max)
        {
            return min + (float)rng.NextDouble() * (max - min);
        }

        public static int Range(int min, int max)
        {
            return min >= max ? min : rng.Next(min, max);
        }
    }
}
