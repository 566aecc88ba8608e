// Stand-in for the Unity engine: the player loop. Not an engine API: the start (host/) and the tests
// drive the stand-in through this class (boot, scene builders, frames), as the engine's player would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<SceneData> s_Scenes = new List<SceneData>();
        static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
        static readonly List<(Object obj, float due)> s_PendingDestroy = new List<(Object, float)>();
        static readonly List<(string name, LoadSceneMode mode)> s_PendingLoads = new List<(string, LoadSceneMode)>();
        static SceneData s_DontDestroyScene;
        static SceneData s_BuildingScene;
        static int s_PrefabDepth;
        static Assembly s_Game;

        internal static SceneData ActiveScene { get; private set; }

        // Seconds of simulated time each frame lasts (the host picks it).
        public static float FrameSeconds { get; set; } = 0.02f;

        // Registers the code that builds a scene's objects when the game loads the scene by name.
        public static void RegisterScene(string sceneName, Action build) { s_Builders[sceneName] = build; }

        // Objects made inside this scope are prefab assets: outside every scene, never updated or found,
        // only copied by Instantiate.
        public static IDisposable Prefabs() { s_PrefabDepth++; return new Scope(() => s_PrefabDepth--); }

        sealed class Scope : IDisposable
        {
            readonly Action m_Exit;
            public Scope(Action exit) { m_Exit = exit; }
            public void Dispose() { m_Exit(); }
        }

        // Starts the game: clears what a previous run left, reads the prefs file, runs the game's
        // [RuntimeInitializeOnLoadMethod] hooks and loads the first scene.
        public static void Boot(Assembly game, string firstScene, string prefsPath, int screenWidth = 1920, int screenHeight = 1080)
        {
            Shutdown();
            s_Game = game;
            Screen.SetSize(screenWidth, screenHeight);
            PlayerPrefs.Open(prefsPath);
            RunStartupHooks(RuntimeInitializeLoadType.SubsystemRegistration);
            RunStartupHooks(RuntimeInitializeLoadType.AfterAssembliesLoaded);
            RunStartupHooks(RuntimeInitializeLoadType.BeforeSplashScreen);
            RunStartupHooks(RuntimeInitializeLoadType.BeforeSceneLoad);
            SceneManager.LoadScene(firstScene);
            ProcessSceneLoads();
            RunStartupHooks(RuntimeInitializeLoadType.AfterSceneLoad);
        }

        // Ends a run: every object goes without messages, and the engine's own state starts over.
        public static void Shutdown()
        {
            // Unlike Unity at quit, which sends OnApplicationQuit, OnDisable and OnDestroy,
            // objects here are only flagged as destroyed and receive no message.
            foreach (GameObject go in s_Objects.ToArray()) MarkDestroyed(go);
            s_Objects.Clear();
            s_Scenes.Clear();
            s_PendingDestroy.Clear();
            s_PendingLoads.Clear();
            s_DontDestroyScene = null;
            s_BuildingScene = null;
            ActiveScene = null;
            s_PrefabDepth = 0;
            Coroutines.Reset();
            Invokes.Reset();
            SceneManager.ClearHandlers();
            Time.Reset();
            Physics.Reset();
            InputSystem.InputSystem.Reset();
        }

        static void RunStartupHooks(RuntimeInitializeLoadType when)
        {
            if (s_Game == null) return;
            foreach (Type t in s_Game.GetTypes())
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var a = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                    if (a == null || a.loadType != when) continue;
                    try { m.Invoke(null, null); }
                    catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
                }
            }
        }

        // One frame: input, fixed steps with physics, Update, coroutines and invokes, LateUpdate,
        // then the end of the frame (destroys and scene loads).
        public static void Frame()
        {
            Time.BeginFrame(FrameSeconds);
            InputSystem.InputSystem.Update();
            StartPending();
            int steps = Time.TakeFixedSteps();
            for (int i = 0; i < steps; i++)
            {
                Time.inFixedTimeStep = true;
                Broadcast("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
                Time.inFixedTimeStep = false;
            }
            StartPending();
            Broadcast("Update");
            Coroutines.Tick(false);
            Invokes.Tick();
            Broadcast("LateUpdate");
            Coroutines.Tick(true);
            EndOfFrame();
        }

        // Runs frames until that much unscaled time has passed.
        public static void RunFor(float seconds)
        {
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameSeconds));
            for (int i = 0; i < frames; i++) Frame();
        }

        static void StartPending()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour mb in Behaviours())
                {
                    if (mb.m_Started || !mb.isActiveAndEnabled) continue;
                    mb.m_Started = true;
                    any = true;
                    Messages.Call(mb, "Start", null, false);
                }
            }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.m_Started && mb.isActiveAndEnabled) Messages.Call(mb, message, null, false);
            }
        }

        /// <summary>
        /// Behaviours come in the order their objects entered the object list and, within an
        /// object, in the order of its components. Nothing here reads the [DefaultExecutionOrder]
        /// attribute or any script execution order, which Unity uses to order Start and the update
        /// messages.
        /// </summary>
        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components)
                {
                    if (c is MonoBehaviour mb) list.Add(mb);
                }
            }
            return list;
        }

        static void EndOfFrame()
        {
            foreach (var (obj, due) in s_PendingDestroy.ToArray())
            {
                if (due > Time.time) continue;
                s_PendingDestroy.Remove((obj, due));
                DestroyNow(obj);
            }
            ProcessSceneLoads();
        }

        // ---- objects ----

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed) yield return go;
            }
        }

        internal static void Register(GameObject go)
        {
            if (s_PrefabDepth > 0) return;
            go.m_Scene = s_BuildingScene ?? ActiveScene ?? EnsureScene("Untitled");
            s_Objects.Add(go);
        }

        static SceneData EnsureScene(string name)
        {
            var s = new SceneData { name = name };
            s_Scenes.Add(s);
            ActiveScene = s;
            return s;
        }

        internal static void Reparented(GameObject child, GameObject parent)
        {
            if (parent.m_Scene == null || child.m_Scene == parent.m_Scene) return;
            SetScene(child.transform, parent.m_Scene);
        }

        static void SetScene(Transform t, SceneData scene)
        {
            if (t.gameObject.m_Scene == null) s_Objects.Add(t.gameObject);
            t.gameObject.m_Scene = scene;
            foreach (Transform c in t.m_Children) SetScene(c, scene);
        }

        internal static void MoveToDontDestroyOnLoad(GameObject root)
        {
            if (root.m_Scene == null) return;
            if (s_DontDestroyScene == null)
            {
                s_DontDestroyScene = new SceneData { name = "DontDestroyOnLoad" };
            }
            SetScene(root.transform, s_DontDestroyScene);
        }

        // While a copy is being made, its objects wait for their fields before they wake.
        internal static int s_Suspended;

        static bool Deferring(GameObject go) { return s_Suspended > 0 || go.m_Scene == null || (s_BuildingScene != null && go.m_Scene == s_BuildingScene); }

        // Wakes a finished copy, as the engine does once Instantiate has filled its fields.
        internal static void WakeClone(GameObject root)
        {
            if (!Deferring(root) && root.activeInHierarchy) ActivateTree(root.transform);
        }

        internal static void ComponentAdded(Component c)
        {
            if (Deferring(c.gameObject) || !c.gameObject.activeInHierarchy) return;
            Awaken(c);
        }

        static void Awaken(Component c)
        {
            if (c.m_Awoken || c.m_Destroyed) return;
            c.m_Awoken = true;
            if (c is MonoBehaviour) Messages.Call(c, "Awake", null, false);
            if (c is Behaviour b && b.m_Enabled && !c.m_Destroyed && c.gameObject.activeInHierarchy) CallEnable(b);
        }

        internal static void CallEnable(Behaviour b)
        {
            if (b.m_EnableCalled) return;
            b.m_EnableCalled = true;
            b.OnEngineEnable();
            if (b is MonoBehaviour) Messages.Call(b, "OnEnable", null, false);
        }

        internal static void CallDisable(Behaviour b)
        {
            if (!b.m_EnableCalled) return;
            b.m_EnableCalled = false;
            if (b is MonoBehaviour mb) Messages.Call(mb, "OnDisable", null, false);
            b.OnEngineDisable();
        }

        internal static void HierarchyActivationChanged(GameObject go, bool active)
        {
            if (Deferring(go)) return;
            if (active) ActivateTree(go.transform); else DeactivateTree(go.transform, true);
        }

        static void ActivateTree(Transform t)
        {
            GameObject go = t.gameObject;
            if (!go.m_ActiveSelf || go.m_Destroyed) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (!c.m_Awoken) Awaken(c);
                else if (c is Behaviour b && b.m_Enabled && !c.m_Destroyed) CallEnable(b);
            }
            foreach (Transform child in t.m_Children.ToArray()) ActivateTree(child);
        }

        // The object whose activation changed (root) has already taken its new state.
        static void DeactivateTree(Transform t, bool root = false)
        {
            GameObject go = t.gameObject;
            if (!root && !go.m_ActiveSelf) return;     // already inactive below: nothing was running
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is Behaviour b && !c.m_Destroyed) CallDisable(b);
                if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
            }
            foreach (Transform child in t.m_Children.ToArray()) DeactivateTree(child);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_PendingDestroy.Add((obj, Time.time + Mathf.Max(0f, delay)));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            switch (obj)
            {
                case GameObject go: DestroyGameObject(go); break;
                case Transform t: Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); break;
                case Component c: DestroyComponent(c); break;
                // Any other kind of object is only flagged and gets no message, whereas Unity
                // sends a destroyed ScriptableObject OnDisable and OnDestroy.
                default: obj.m_Destroyed = true; break;
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroyed) return;
            bool active = go.activeInHierarchy && !Deferring(go);
            foreach (Transform child in go.transform.m_Children.ToArray()) DestroyGameObject(child.gameObject);
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is Transform) continue;
                if (active && c is Behaviour b) CallDisable(b);
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.m_Awoken) Messages.Call(mb, "OnDestroy", null, false);
                if (c is MonoBehaviour mb2) { Coroutines.StopAll(mb2); Invokes.Cancel(mb2, null); }
                c.m_Destroyed = true;
            }
            go.transform.m_Parent?.m_Children.Remove(go.transform);
            go.m_Destroyed = true;
            s_Objects.Remove(go);
        }

        static void DestroyComponent(Component c)
        {
            GameObject go = c.gameObject;
            if (c is Behaviour b) CallDisable(b);
            if (c is MonoBehaviour mb)
            {
                if (mb.m_Awoken) Messages.Call(mb, "OnDestroy", null, false);
                Coroutines.StopAll(mb);
                Invokes.Cancel(mb, null);
            }
            c.m_Destroyed = true;
            go.m_Components.Remove(c);
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (Component c in go.m_Components) c.m_Destroyed = true;
            go.m_Destroyed = true;
        }

        // ---- scenes ----

        internal static void RequestLoad(string sceneName, LoadSceneMode mode) { s_PendingLoads.Add((sceneName, mode)); }

        static void ProcessSceneLoads()
        {
            while (s_PendingLoads.Count > 0)
            {
                var (sceneName, mode) = s_PendingLoads[0];
                s_PendingLoads.RemoveAt(0);
                LoadNow(sceneName, mode);
            }
        }

        static void LoadNow(string sceneName, LoadSceneMode mode)
        {
            if (!s_Builders.TryGetValue(sceneName, out Action build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.\nTo add a scene to the build settings use the menu File->Build Settings...");
                return;
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in s_Objects.ToArray())
                {
                    if (go.m_Scene != s_DontDestroyScene && go.transform.m_Parent == null) DestroyGameObject(go);
                }
                s_Scenes.Clear();
            }
            var scene = new SceneData { name = sceneName };
            s_Scenes.Add(scene);
            if (mode == LoadSceneMode.Single || ActiveScene == null) ActiveScene = scene;
            s_BuildingScene = scene;
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { s_BuildingScene = null; }
            SceneLog?.Invoke(sceneName, mode);
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.m_Scene == scene && go.transform.m_Parent == null && go.activeInHierarchy) ActivateTree(go.transform);
            }
            // The handlers get a Scene made with no argument, so nothing of the scene just built
            // is passed into it, whereas Unity hands sceneLoaded the scene that was loaded.
            SceneManager.RaiseLoaded(new Scene(), mode);
        }

        // Tells the host which scene loaded, before its objects wake.
        public static event Action<string, LoadSceneMode> SceneLog;

        // The names of the loaded scenes, oldest first.
        public static string[] LoadedSceneNames() { return s_Scenes.Select(s => s.name).ToArray(); }

        // Every object in the loaded scenes (and those kept across loads), active or not, for the host's views.
        public static GameObject[] AllObjects() { return SceneObjects().ToArray(); }
    }

    internal sealed class SceneData
    {
        public string name;
    }
}
