// Stand-in of the Unity player loop: the host registers scene builders and prefab templates, then steps
// frames of 1/60 s. Each frame: Start for new behaviours, Update, coroutines, then destroys and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<Component> pendingAwake = new List<Component>();
        private static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static int buildDepth;
        private static string pendingScene;

        public static bool BuildingAssets { get; private set; }
        public static string ActiveScene { get; internal set; } = "";
        public static readonly List<string> Errors = new List<string>();

        public static void RegisterScene(string name, Action builder) { sceneBuilders[name] = builder; }
        public static bool HasScene(string name) { return sceneBuilders.ContainsKey(name); }
        public static void RegisterPrefab(string path, GameObject template) { prefabs[path] = template; }

        // Creates prefab templates: objects made inside are assets, never live in a scene.
        public static T BuildAsset<T>(Func<T> make)
        {
            bool was = BuildingAssets;
            BuildingAssets = true;
            try { return make(); }
            finally { BuildingAssets = was; }
        }

        // Everything created inside is wired before the first Awake runs, as when Unity loads a scene.
        public static void Build(Action build)
        {
            buildDepth++;
            try { build(); }
            finally
            {
                buildDepth--;
                if (buildDepth == 0) FlushAwake();
            }
        }

        // Forgets every object, scene builder, prefab and the clock (tests start from a clean engine).
        public static void Reset()
        {
            objects.Clear(); destroyQueue.Clear(); pendingAwake.Clear(); sceneBuilders.Clear(); prefabs.Clear();
            buildDepth = 0; pendingScene = null; ActiveScene = ""; Errors.Clear();
            Time.Reset(); Input.Reset(); PlayerPrefs.Reset(); Application.Reset(); Debug.Lines.Clear(); Random.InitState(0);
        }

        /// <summary>
        /// Each frame lasts exactly 1/60 s of game time times timeScale, and no FixedUpdate or
        /// physics step ever runs, unlike Unity, which runs FixedUpdate on its own fixed timestep.
        /// </summary>
        public static void Step()
        {
            Time.Advance();
            foreach (MonoBehaviour mb in LiveBehaviours())
                if (!mb.startDone && mb.awakeDone && mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    mb.startDone = true;
                    Call(mb, "Start");
                }
            foreach (MonoBehaviour mb in LiveBehaviours())
                if (mb.startDone && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "Update");
            foreach (MonoBehaviour mb in LiveBehaviours())
                if (!mb.destroyed && mb.coroutines.Count > 0 && mb.gameObject.activeInHierarchy) mb.StepCoroutines();
            foreach (MonoBehaviour mb in LiveBehaviours())
                if (mb.startDone && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "LateUpdate");
            Input.EndFrame();
            foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadSceneNow(scene);
            }
        }

        public static void Run(float seconds)
        {
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds * 60f));
            for (int i = 0; i < frames; i++) Step();
        }

        internal static void RequestScene(string name) { pendingScene = name; }

        internal static void LoadSceneNow(string name)
        {
            // Scene objects are destroyed before the builder is looked up, so an unknown name
            // empties the scene and still sets ActiveScene, whereas Unity logs the error and keeps
            // the loaded scene.
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parentRef == null && !go.keptOnLoad && !go.isAsset && !go.destroyed) DestroyNow(go);
            ActiveScene = name;
            if (!sceneBuilders.TryGetValue(name, out Action builder))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            Build(builder);
        }

        // Every object of the live scenes, for the host.
        public static GameObject[] Objects() { return LiveObjects().ToArray(); }

        internal static IEnumerable<GameObject> LiveObjects() { return objects.Where(g => !g.destroyed && !g.isAsset).ToArray(); }

        private static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && !go.isAsset)
                    foreach (Component c in go.components) if (c is MonoBehaviour mb) list.Add(mb);
            return list;
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static void Awaken(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.awakeDone) return;
            if (buildDepth > 0) { if (!pendingAwake.Contains(c)) pendingAwake.Add(c); return; }
            if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            mb.awakeDone = true;
            Call(mb, "Awake");
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        private static void FlushAwake()
        {
            while (pendingAwake.Count > 0)
            {
                Component c = pendingAwake[0];
                pendingAwake.RemoveAt(0);
                Awaken(c);
            }
        }

        internal static void Activate(GameObject go)
        {
            foreach (Transform t in go.transform.Walk())
            {
                if (!t.gameObject.activeInHierarchy) continue;
                foreach (Component c in t.gameObject.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb)) continue;
                    if (!mb.awakeDone) Awaken(mb);
                    else if (mb.enabled) Call(mb, "OnEnable");
                }
            }
        }

        internal static void Deactivated(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awakeDone)
                {
                    mb.StopAllCoroutines();
                    if (mb.enabled) Call(mb, "OnDisable");
                }
        }

        internal static void DestroyLater(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                bool active = go.activeInHierarchy;
                foreach (Transform t in go.transform.Walk().Reverse())
                {
                    foreach (Component c in t.gameObject.components.ToArray()) DestroyComponent(c, active);
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
                if (go.transform.parentRef != null) go.transform.parentRef.childList.Remove(go.transform);
            }
            else if (obj is Component comp)
            {
                DestroyComponent(comp, comp.gameObject.activeInHierarchy);
                comp.gameObject.components.Remove(comp);
            }
            else obj.destroyed = true;
        }

        private static void DestroyComponent(Component c, bool active)
        {
            if (c is MonoBehaviour mb && mb.awakeDone)
            {
                mb.StopAllCoroutines();
                if (active && mb.enabled) Call(mb, "OnDisable");
                Call(mb, "OnDestroy");
            }
            c.destroyed = true;
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1)
                    .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
            methods[(type, name)] = found;
            return found;
        }

        // Calls a message by name, as Unity does; an exception is logged and the frame goes on.
        public static object Call(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return null;
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator e && !mb.destroyed) mb.StartCoroutine(e);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }
    }

    public static class Time
    {
        public const float FrameSeconds = 1f / 60f;
        private static double clock, realClock;
        public static float timeScale = 1f;
        public static int frameCount { get; private set; }
        public static float time { get { return (float)clock; } }
        public static float deltaTime { get { return FrameSeconds * timeScale; } }
        /// <summary>
        /// Unity smooths deltaTime over recent frames; with frames of fixed length the two are
        /// equal here.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float unscaledDeltaTime { get { return FrameSeconds; } }
        public static float fixedDeltaTime = 0.02f;
        /// <summary>
        /// Advances a fixed 1/60 s per Step instead of following wall-clock time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)realClock; } }
        public static float unscaledTime { get { return (float)realClock; } }
        /// <summary>
        /// Reads the same clock as time and is never reset on a scene load, unlike Unity, where it
        /// counts from the last load.
        /// </summary>
        public static float timeSinceLevelLoad { get { return (float)clock; } }

        internal static void Advance()
        {
            frameCount++;
            clock += FrameSeconds * timeScale;
            realClock += FrameSeconds;
        }
        internal static void Reset() { clock = 0; realClock = 0; frameCount = 0; timeScale = 1f; }
    }
}
