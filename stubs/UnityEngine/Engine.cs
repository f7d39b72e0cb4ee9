// Stands in for the Unity player itself: the host's handle on frames, scenes, prefabs, settings and tasks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Engine
    {
        // ---- settings (Reset() puts them back to these defaults) ----
        public static string SaveFolder = DefaultSaveFolder;
        public static string ResourcesFolder = DefaultResourcesFolder;
        public static float FrameStep = 1f / 30f;
        public static SystemLanguage SystemLanguage = SystemLanguage.English;
        public static NetworkReachability InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// Seeds UnityEngine.Random (and DOTween shakes) when set; null = a new random seed each Reset.
        public static int? RandomSeed
        {
            get { return s_RandomSeed; }
            set { s_RandomSeed = value; Random.ResetState(); }
        }
        static int? s_RandomSeed;
        public static int ScreenWidth = 1280;
        public static int ScreenHeight = 720;
        /// When set (and enabled), Camera.main returns it instead of the first camera tagged MainCamera.
        public static Camera MainCamera;
        /// Debug.Log output goes to standard output when true.
        public static bool LogToConsole = true;

        static string DefaultSaveFolder { get { return Path.Combine(AppContext.BaseDirectory, "save"); } }
        static string DefaultResourcesFolder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        // ---- state ----
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<Object> s_PendingDestroy = new List<Object>();
        static readonly List<KeyValuePair<Object, double>> s_DelayedDestroy = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<int, KeyValuePair<string, Action>> s_Scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        internal static readonly Dictionary<string, Object> s_Prefabs = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        internal static int s_AssetScope;
        internal static Scene s_ActiveScene = new Scene(1, "");
        static int s_NextSceneHandle = 2;
        internal const int DontDestroyHandle = -1;
        static object s_PendingScene;
        static bool s_QuitRequested;
        static bool s_InEndOfFrame;

        internal static double s_Time;
        internal static float s_DeltaTime = 1f / 30f;
        internal static int s_FrameCount;
        internal static float s_TimeScale = 1f;

        /// True once Quit() ran (the game called Application.Quit, or the host quit).
        public static bool HasQuit { get; private set; }
        public static Scene ActiveScene { get { return s_ActiveScene; } }

        // ---- frames ----

        /// Runs one frame: queued task continuations, Start, FixedUpdate, 2D physics, Update, Invoke,
        /// coroutines, tweens, LateUpdate, end-of-frame coroutines, destroys, a pending scene switch.
        public static void Frame()
        {
            if (s_Depth > 0) throw new InvalidOperationException("Engine.Frame() called from inside the engine");
            RunOnEngine(FrameBody);
        }

        /// Runs frames for the given seconds of frame time (seconds / FrameStep frames, at least one
        /// when seconds > 0), whatever Time.timeScale is; stops early once the game has quit.
        public static void Run(float seconds)
        {
            int n = (int)Math.Round(seconds / FrameStep);
            if (n < 1 && seconds > 0f) n = 1;
            for (int i = 0; i < n && !HasQuit; i++) Frame();
        }

        /// Runs frames until the condition holds or maxSeconds of frames have run; true if it held.
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            int n = (int)Math.Ceiling(maxSeconds / FrameStep);
            for (int i = 0; i < n && !HasQuit; i++)
            {
                if (condition()) return true;
                Frame();
            }
            return condition();
        }

        static void FrameBody()
        {
            s_FrameCount++;
            // Time advances by the fixed FrameStep times timeScale, not by wall-clock time as it
            // does in Unity. With the default step and a timeScale of 0.5, each frame adds 1/60 s
            // to the time.
            s_DeltaTime = FrameStep * s_TimeScale;
            s_Time += s_DeltaTime;

            RunQueuedTasks();
            RunStarts();
            // FixedUpdate runs exactly once per frame here, before Update. Unity instead runs it
            // zero or more times per frame, according to its fixed timestep.
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
                if (b.m_FixedUpdate != null && b.m_Started && b.m_EnableCalled && !b.m_Destroyed) Safe(b.m_FixedUpdate);
            Safe(Physics2D.Step);
            RunStarts();
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
                if (b.m_Update != null && b.m_Started && b.m_EnableCalled && !b.m_Destroyed) Safe(b.m_Update);
            RunInvokes();
            RunCoroutines(false);
            Safe(() => DG.Tweening.DOTween.EngineUpdate(s_DeltaTime));
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
                if (b.m_LateUpdate != null && b.m_Started && b.m_EnableCalled && !b.m_Destroyed) Safe(b.m_LateUpdate);
            s_InEndOfFrame = true;
            RunCoroutines(true);
            s_InEndOfFrame = false;
            EndOfFrame();
            Input.EndFrame();
        }

        static void EndOfFrame()
        {
            for (int i = s_DelayedDestroy.Count - 1; i >= 0; i--)
            {
                if (s_DelayedDestroy[i].Value <= s_Time + 1e-6)
                {
                    Object o = s_DelayedDestroy[i].Key;
                    s_DelayedDestroy.RemoveAt(i);
                    if (!Object.IsNull(o) && !o.m_DestroyPending) { o.m_DestroyPending = true; s_PendingDestroy.Add(o); }
                }
            }
            ProcessDestroys();
            if (s_PendingScene != null)
            {
                object s = s_PendingScene;
                s_PendingScene = null;
                SwitchScene(s);
            }
            if (s_QuitRequested && !HasQuit) QuitNow();
            s_Objects.RemoveAll(g => g.m_Destroyed || g.m_IsAsset);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        static void ProcessDestroys()
        {
            for (int guard = 0; s_PendingDestroy.Count > 0 && guard < 100; guard++)
            {
                Object[] list = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour b in s_Behaviours.ToArray())
                {
                    if (b.m_Started || !b.m_EnableCalled || b.m_Destroyed) continue;
                    b.m_Started = true;
                    any = true;
                    CallMessage(b, "Start");
                }
                if (!any) break;
            }
        }

        // ---- tasks: the engine's deterministic scheduler ----

        sealed class EngineScheduler : TaskScheduler
        {
            internal readonly List<Task> m_Queue = new List<Task>();
            protected override void QueueTask(Task task) { lock (m_Queue) m_Queue.Add(task); }
            protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
            {
                if (s_Depth == 0 || Thread.CurrentThread != s_Thread) return false;
                if (taskWasPreviouslyQueued) lock (m_Queue) { if (!m_Queue.Remove(task)) return false; }
                return TryExecuteTask(task);
            }
            protected override IEnumerable<Task> GetScheduledTasks() { lock (m_Queue) return m_Queue.ToArray(); }
            public override int MaximumConcurrencyLevel { get { return 1; } }
            internal bool Execute(Task t) { return TryExecuteTask(t); }
        }

        sealed class EngineContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) { new Task(() => d(state)).Start(s_Scheduler); }
            public override void Send(SendOrPostCallback d, object state)
            {
                if (s_Depth > 0 && Thread.CurrentThread == s_Thread) d(state);
                else new Task(() => d(state)).Start(s_Scheduler);
            }
            public override SynchronizationContext CreateCopy() { return this; }
        }

        static readonly EngineScheduler s_Scheduler = new EngineScheduler();
        static readonly EngineContext s_Context = new EngineContext();
        [ThreadStatic] static int s_Depth;
        static Thread s_Thread;

        static void RunOnEngine(Action body)
        {
            s_Thread = Thread.CurrentThread;
            SynchronizationContext prev = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(s_Context);
            s_Depth++;
            try
            {
                Task t = new Task(() =>
                {
                    try { body(); }
                    catch (Exception e) { Debug.LogException(e); }
                });
                t.RunSynchronously(s_Scheduler);
            }
            finally
            {
                s_Depth--;
                SynchronizationContext.SetSynchronizationContext(prev);
            }
        }

        static void RunQueuedTasks()
        {
            Task[] tasks;
            lock (s_Scheduler.m_Queue)
            {
                tasks = s_Scheduler.m_Queue.ToArray();
                s_Scheduler.m_Queue.Clear();
            }
            foreach (Task t in tasks)
            {
                s_Scheduler.Execute(t);
                if (t.IsFaulted && t.Exception != null) Debug.LogException(t.Exception.InnerException ?? t.Exception);
            }
        }

        /// Runs host code that calls into scripts (a button handler, an input event) the way the
        /// engine runs scripts: inside a task on the engine's scheduler; an exception is logged.
        public static void Do(Action action) { Safe(action); }

        /// Runs a at once: inside a task on the engine when called from outside it (exceptions logged),
        /// as a plain call from inside (exceptions go to the caller).
        internal static void Enter(Action a)
        {
            if (s_Depth == 0) RunOnEngine(a);
            else a();
        }

        internal static void Safe(Action a)
        {
            if (s_Depth == 0) { RunOnEngine(a); return; }
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // ---- scenes ----

        /// Registers a scene: build creates its objects (inactive, add components, wire, activate).
        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            s_Scenes[buildIndex] = new KeyValuePair<string, Action>(name, build);
        }

        /// Loads a scene now (for the host, outside frames); scripts use SceneManager.LoadScene.
        public static void LoadScene(int buildIndex) { Safe(() => SwitchScene(buildIndex)); }

        internal static void RequestScene(object indexOrName)
        {
            if (s_Depth == 0) { Safe(() => SwitchScene(indexOrName)); return; }
            s_PendingScene = indexOrName;
        }

        internal static bool TryGetScene(object indexOrName, out int index, out string name)
        {
            index = -1;
            name = null;
            if (indexOrName is int)
            {
                index = (int)indexOrName;
                KeyValuePair<string, Action> s;
                if (!s_Scenes.TryGetValue(index, out s)) return false;
                name = s.Key;
                return true;
            }
            string n = (string)indexOrName;
            foreach (KeyValuePair<int, KeyValuePair<string, Action>> kv in s_Scenes)
            {
                if (kv.Value.Key == n || Path.GetFileNameWithoutExtension(kv.Value.Key) == n) { index = kv.Key; name = kv.Value.Key; return true; }
            }
            return false;
        }

        static void SwitchScene(object indexOrName)
        {
            int index;
            string name;
            if (!TryGetScene(indexOrName, out index, out name))
            {
                Debug.LogError("Scene '" + indexOrName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed && !go.m_IsAsset && go.m_Transform.m_Parent == null && go.m_Scene != DontDestroyHandle)
                    DestroyNow(go);
            }
            ProcessDestroys();
            s_Objects.RemoveAll(g => g.m_Destroyed);
            foreach (InvokeEntry e in s_Invokes.ToArray()) if (e.m_Owner.m_Destroyed) s_Invokes.Remove(e);
            s_ActiveScene = new Scene(s_NextSceneHandle++, name);
            Safe(s_Scenes[index].Value);
        }

        /// The live root objects: the active scene's, then the DontDestroyOnLoad ones.
        public static GameObject[] RootObjects
        {
            get
            {
                List<GameObject> r = new List<GameObject>();
                foreach (GameObject go in s_Objects)
                    if (!go.m_Destroyed && !go.m_IsAsset && go.m_Transform.m_Parent == null && go.m_Scene != DontDestroyHandle) r.Add(go);
                foreach (GameObject go in s_Objects)
                    if (!go.m_Destroyed && !go.m_IsAsset && go.m_Transform.m_Parent == null && go.m_Scene == DontDestroyHandle) r.Add(go);
                return r.ToArray();
            }
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).gameObject;
            if (go == null || go.m_IsAsset) return;
            if (go.m_Transform.m_Parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            SetSceneRecursive(go, DontDestroyHandle);
        }

        static void SetSceneRecursive(GameObject go, int handle)
        {
            go.m_Scene = handle;
            foreach (Transform c in go.m_Transform.m_Children) SetSceneRecursive(c.m_GameObject, handle);
        }

        // ---- prefabs ----

        /// Registers a prefab (built with BuildAsset) under a Resources path ("Troop/E1").
        public static void RegisterPrefab(string path, GameObject prefab)
        {
            s_Prefabs[NormalizePath(path)] = prefab;
        }

        /// Builds a prefab: every GameObject created (or instantiated) inside build is an asset,
        /// outside any scene, never active, receiving no messages; Instantiate copies it into the scene.
        public static GameObject BuildAsset(Func<GameObject> build)
        {
            s_AssetScope++;
            try { return build(); }
            finally { s_AssetScope--; }
        }

        /// BuildAsset, then RegisterPrefab under path; returns the prefab.
        public static GameObject BuildPrefab(string path, Func<GameObject> build)
        {
            GameObject go = BuildAsset(build);
            RegisterPrefab(path, go);
            return go;
        }

        internal static string NormalizePath(string path)
        {
            path = (path ?? "").Replace('\\', '/').Trim();
            while (path.StartsWith("/")) path = path.Substring(1);
            return path;
        }

        // ---- layers ----

        internal static readonly string[] s_Layers = new string[32];

        /// Names a user layer (8..31) as the project's tag manager would.
        public static void RegisterLayer(int index, string name)
        {
            if (index < 0 || index > 31) throw new ArgumentOutOfRangeException("index");
            s_Layers[index] = name;
        }

        static void ResetLayers()
        {
            for (int i = 0; i < 32; i++) s_Layers[i] = null;
            s_Layers[0] = "Default";
            s_Layers[1] = "TransparentFX";
            s_Layers[2] = "Ignore Raycast";
            s_Layers[4] = "Water";
            s_Layers[5] = "UI";
        }

        // ---- quit, pause, reset ----

        internal static void RequestQuit()
        {
            if (s_Depth == 0) QuitNow();
            else s_QuitRequested = true;
        }

        /// OnApplicationQuit to every script, then every object is destroyed and PlayerPrefs saved.
        public static void Quit()
        {
            if (HasQuit) return;
            if (s_Depth > 0) { s_QuitRequested = true; return; }
            QuitNow();
        }

        static void QuitNow()
        {
            if (HasQuit) return;
            HasQuit = true;
            Safe(() =>
            {
                foreach (MonoBehaviour b in s_Behaviours.ToArray())
                    if (!b.m_Destroyed && b.m_Awoken) CallMessage(b, "OnApplicationQuit");
                foreach (GameObject go in s_Objects.ToArray())
                    if (!go.m_Destroyed && !go.m_IsAsset && go.m_Transform.m_Parent == null) DestroyNow(go);
                ProcessDestroys();
            });
            PlayerPrefs.Save();
        }

        /// OnApplicationPause(paused) to every active script.
        public static void Pause(bool paused)
        {
            Safe(() =>
            {
                foreach (MonoBehaviour b in s_Behaviours.ToArray())
                    if (!b.m_Destroyed && b.m_EnableCalled) CallMessage(b, "OnApplicationPause", paused);
            });
        }

        /// Destroys everything (OnDisable/OnDestroy run), forgets scenes, prefabs, layers, cached
        /// resources, PlayerPrefs in memory, tweens, coroutines, invokes, queued tasks; time back to 0;
        /// settings back to their defaults.
        public static void Reset()
        {
            if (s_Depth > 0) throw new InvalidOperationException("Engine.Reset() called from inside the engine");
            Safe(() =>
            {
                DG.Tweening.DOTween.KillAll(false);
                foreach (GameObject go in s_Objects.ToArray())
                    if (!go.m_Destroyed && !go.m_IsAsset && go.m_Transform.m_Parent == null) DestroyNow(go);
                ProcessDestroys();
            });
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_PendingDestroy.Clear();
            s_DelayedDestroy.Clear();
            s_Scenes.Clear();
            s_Prefabs.Clear();
            lock (s_Scheduler.m_Queue) s_Scheduler.m_Queue.Clear();
            s_PendingScene = null;
            s_QuitRequested = false;
            HasQuit = false;
            s_ActiveScene = new Scene(1, "");
            s_Time = 0;
            s_FrameCount = 0;
            s_TimeScale = 1f;
            SaveFolder = DefaultSaveFolder;
            ResourcesFolder = DefaultResourcesFolder;
            FrameStep = 1f / 30f;
            s_DeltaTime = FrameStep;
            SystemLanguage = SystemLanguage.English;
            InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            s_RandomSeed = null;
            ScreenWidth = 1280;
            MainCamera = null;
            ScreenHeight = 720;
            Application.targetFrameRate = -1;
            ResetLayers();
            Resources.ClearCache();
            PlayerPrefs.Forget();
            Physics2D.ResetState();
            Random.ResetState();
            Input.ResetState();
            Camera.s_Cameras.Clear();
            Application.ResetState();
            iOS.NotificationServices.ResetState();
            I2.Loc.LocalizationManager.ResetState();
            HedgehogTeam.EasyTouch.EasyTouch.ResetState();
            GoogleAnalyticsV4.ResetState();
        }

        static Engine() { ResetLayers(); }

        // ---- registration, activation, destruction ----

        internal static void Register(GameObject go)
        {
            if (!go.m_IsAsset) s_Objects.Add(go);
        }

        internal static Component AddComponent(GameObject go, Type type, bool runLifecycle)
        {
            if (go == null || go.m_Destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            if (type == null || !typeof(Component).IsAssignableFrom(type)) throw new ArgumentException("AddComponent requires a Component type: " + type);
            if (type == typeof(Transform)) return go.m_Transform;
            if (type == typeof(RectTransform)) return EnsureRect(go);
            if (type.IsAbstract)
            {
                Debug.LogError("Cannot add component of abstract type " + type.Name);
                return null;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                // Only the first type that RequireComponent names is added here. Unity's attribute
                // can name up to three types and adds each one that is missing.
                Type req = rc.m_Type0;
                if (req != null && !req.IsAbstract && go.GetComponent(req) == null) AddComponent(go, req, runLifecycle);
            }
            if (NeedsRect(type)) EnsureRect(go);
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(go, c);
            if (runLifecycle && go.IsLive) AwakeAndEnable(c);
            return c;
        }

        static bool NeedsRect(Type t)
        {
            return typeof(UnityEngine.EventSystems.UIBehaviour).IsAssignableFrom(t) || t == typeof(Canvas) || t == typeof(CanvasGroup)
                || t == typeof(CanvasRenderer);
        }

        static void Attach(GameObject go, Component c)
        {
            c.m_GameObject = go;
            go.m_Components.Add(c);
            c.OnAttached();
        }

        internal static RectTransform EnsureRect(GameObject go)
        {
            RectTransform rt = go.m_Transform as RectTransform;
            if (rt != null) return rt;
            Transform old = go.m_Transform;
            rt = new RectTransform();
            rt.m_GameObject = go;
            rt.m_LocalPosition = old.m_LocalPosition;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            rt.m_Children.AddRange(old.m_Children);
            foreach (Transform c in rt.m_Children) c.m_Parent = rt;
            go.m_Transform = rt;
            go.m_Components[0] = rt;
            old.m_Children.Clear();
            old.m_Destroyed = true;
            return rt;
        }

        internal static void ActiveChanged(GameObject go, bool wasLive)
        {
            bool now = go.IsLive;
            if (!wasLive && now) Activate(go);
            else if (wasLive && !now) Deactivate(go);
        }

        static void Activate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!go.IsLive) return;
                if (!c.m_Destroyed) AwakeAndEnable(c);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (!go.IsLive) return;
                GameObject cg = child.m_GameObject;
                if (cg.m_ActiveSelf && !cg.m_Destroyed && child.m_Parent == go.m_Transform) Activate(cg);
            }
        }

        static void AwakeAndEnable(Component c)
        {
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                c.OnEngineAwake();
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    s_Behaviours.Add(mb);
                    mb.m_Update = MessageAction(mb, "Update");
                    mb.m_LateUpdate = MessageAction(mb, "LateUpdate");
                    mb.m_FixedUpdate = MessageAction(mb, "FixedUpdate");
                    CallMessage(mb, "Awake");
                }
            }
            Behaviour b = c as Behaviour;
            if (b != null && b.m_Enabled && !b.m_EnableCalled && !b.m_Destroyed && b.m_GameObject.IsLive)
            {
                b.m_EnableCalled = true;
                b.OnEngineEnable();
                if (b is MonoBehaviour) CallMessage(b, "OnEnable");
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray()) Disable(c);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                if (child.m_GameObject.m_ActiveSelf) Deactivate(child.m_GameObject);
        }

        static void Disable(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b != null && b.m_EnableCalled)
            {
                b.m_EnableCalled = false;
                if (b is MonoBehaviour) CallMessage(b, "OnDisable");
                b.OnEngineDisable();
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) StopAllCoroutines(mb);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.m_Awoken || b.m_Destroyed || !b.m_GameObject.IsLive) return;
            if (b.m_Enabled && !b.m_EnableCalled)
            {
                b.m_EnableCalled = true;
                b.OnEngineEnable();
                if (b is MonoBehaviour) CallMessage(b, "OnEnable");
            }
            else if (!b.m_Enabled && b.m_EnableCalled)
            {
                b.m_EnableCalled = false;
                if (b is MonoBehaviour) CallMessage(b, "OnDisable");
                b.OnEngineDisable();
            }
        }

        internal static void SetParent(Transform t, Transform p, bool worldPositionStays)
        {
            if (t.m_Destroyed) return;
            if (p != null && p.m_Destroyed) p = null;
            if (p == t.m_Parent) return;
            if (p != null && p.IsChildOf(t))
            {
                Debug.LogError("Cannot make " + t.name + " a child of itself or of its children.");
                return;
            }
            GameObject go = t.m_GameObject;
            bool wasLive = go.IsLive;
            Vector3 worldPosition = t.position;
            Quaternion worldRotation = t.rotation;
            Vector3 worldScale = t.lossyScale;
            if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
            t.m_Parent = p;
            if (p != null)
            {
                p.m_Children.Add(t);
                SetSceneRecursive(go, p.m_GameObject.m_Scene);
                if (p.m_GameObject.m_IsAsset && !go.m_IsAsset) MakeAsset(go);
            }
            if (worldPositionStays)
            {
                t.position = worldPosition;
                t.rotation = worldRotation;
                if (p != null)
                {
                    Vector3 parentScale = p.lossyScale;
                    t.m_LocalScale = new Vector3(parentScale.x != 0 ? worldScale.x / parentScale.x : 0, parentScale.y != 0 ? worldScale.y / parentScale.y : 0, parentScale.z != 0 ? worldScale.z / parentScale.z : 0);
                }
                else t.m_LocalScale = worldScale;
            }
            ActiveChanged(go, wasLive);
        }

        static void MakeAsset(GameObject go)
        {
            go.m_IsAsset = true;
            foreach (Transform c in go.m_Transform.m_Children) MakeAsset(c.m_GameObject);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (Object.IsNull(obj) || obj.m_DestroyPending) return;
            if (obj is GameObject && ((GameObject)obj).m_IsAsset || obj is Component && ((Component)obj).m_GameObject.m_IsAsset)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            if (t > 0f)
            {
                s_DelayedDestroy.Add(new KeyValuePair<Object, double>(obj, s_Time + t));
                return;
            }
            obj.m_DestroyPending = true;
            s_PendingDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            GameObject go = obj as GameObject;
            if (go != null) { DestroyGameObject(go); return; }
            Component c = obj as Component;
            if (c is Transform) { DestroyGameObject(c.m_GameObject); return; }
            if (c != null) { DestroyComponent(c); return; }
            if (obj is ScriptableObject) CallMessage(obj, "OnDestroy");
            obj.m_Destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroyed) return;
            if (go.IsLive) Deactivate(go);
            CallOnDestroy(go);
            if (go.m_Destroyed) return;
            Transform t = go.m_Transform;
            if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
            t.m_Parent = null;
            MarkDestroyed(go);
        }

        static void CallOnDestroy(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour && c.m_Awoken && !c.m_Destroyed) CallMessage(c, "OnDestroy");
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) CallOnDestroy(child.m_GameObject);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (Component c in go.m_Components)
            {
                if (c.m_Destroyed) continue;
                c.m_Destroyed = true;
                if (c is MonoBehaviour) StopAllCoroutines((MonoBehaviour)c);
                c.OnDetached();
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                MarkDestroyed(child.m_GameObject);
                child.m_Parent = null;
            }
            go.m_Transform.m_Children.Clear();
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed) return;
            if (c.m_GameObject.IsLive) Disable(c);
            if (c is MonoBehaviour && c.m_Awoken) CallMessage(c, "OnDestroy");
            c.m_GameObject.m_Components.Remove(c);
            c.m_Destroyed = true;
            if (c is MonoBehaviour) StopAllCoroutines((MonoBehaviour)c);
            c.OnDetached();
        }

        // ---- finding ----

        internal static List<Component> FindComponents(Type type, bool includeInactive)
        {
            List<Component> r = new List<Component>();
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.m_Destroyed || go.m_IsAsset) continue;
                if (!includeInactive && !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components)
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) r.Add(c);
            }
            return r;
        }

        internal static Type FindType(string name, Type baseType)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                    if (t != null && (t.Name == name || t.FullName == name) && (baseType == null || baseType.IsAssignableFrom(t))) return t;
            }
            return null;
        }

        internal static bool TypeNameMatches(Type t, string name)
        {
            for (; t != null; t = t.BaseType)
                if (t.Name == name || t.FullName == name) return true;
            return false;
        }
    }
}
