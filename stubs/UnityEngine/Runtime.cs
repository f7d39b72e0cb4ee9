// Stands in for UnityEngine's runtime services: Time, Random, Debug, Application, PlayerPrefs,
// SystemInfo, Screen, Input, LayerMask and the enums they use.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return (float)Engine.s_Time; } }
        public static float deltaTime { get { return Engine.s_DeltaTime; } }
        public static float smoothDeltaTime { get { return Engine.s_DeltaTime; } }
        public static float unscaledDeltaTime { get { return Engine.s_UnscaledDeltaTime; } }
        public static float unscaledTime { get { return (float)Engine.s_UnscaledTime; } }
        public static float fixedDeltaTime { get { return Engine.FrameStep; } set { } }
        public static float fixedTime { get { return (float)Engine.s_Time; } }
        public static float timeSinceLevelLoad { get { return (float)(Engine.s_Time - Engine.s_LevelLoadTime); } }
        public static float realtimeSinceStartup { get { return (float)Engine.s_RealTime; } }
        public static int frameCount { get { return Engine.s_FrameCount; } }
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static float timeScale
        {
            get { return Engine.s_TimeScale; }
            set
            {
                if (value < 0f) throw new ArgumentException("Time.timeScale can't be negative");
                Engine.s_TimeScale = value;
            }
        }
    }

    public static class Random
    {
        static System.Random s_Random = NewRandom();

        static System.Random NewRandom()
        {
            return Engine.RandomSeed.HasValue ? new System.Random(Engine.RandomSeed.Value) : new System.Random();
        }
        internal static void ResetState() { s_Random = NewRandom(); }

        public static void InitState(int seed) { s_Random = new System.Random(seed); }
        [Obsolete] public static int seed { set { InitState(value); } }

        public static int Range(int min, int max) { return max <= min ? min : s_Random.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)s_Random.NextDouble() * (max - min); }
        public static float value { get { return (float)s_Random.NextDouble(); } }
        public static Vector2 insideUnitCircle
        {
            get
            {
                float a = value * Mathf.PI * 2f, r = Mathf.Sqrt(value);
                return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r);
            }
        }
        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f), a = value * Mathf.PI * 2f, r = Mathf.Sqrt(1f - z * z);
                return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z);
            }
        }
        public static Vector3 insideUnitSphere { get { return onUnitSphere * Mathf.Pow(value, 1f / 3f); } }
        public static Quaternion rotation { get { return Quaternion.Euler(value * 360f, value * 360f, value * 360f); } }
        public static Color ColorHSV() { return new Color(value, value, value, 1f); }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }
        public static bool developerConsoleVisible { get; set; }

        public static void Log(object message) { Write(LogType.Log, message); }
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogFormat(Object context, string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
        public static void LogException(Exception exception) { LogException(exception, null); }
        public static void LogException(Exception e, Object context)
        {
            while (e is System.Reflection.TargetInvocationException && e.InnerException != null) e = e.InnerException;
            while (e is AggregateException && ((AggregateException)e).InnerExceptions.Count == 1) e = e.InnerException;
            string text = e.GetType().Name + ": " + e.Message;
            if (Engine.FullStackTraces) text += Environment.NewLine + e.StackTrace;
            else
            {
                string st = e.StackTrace;
                if (!string.IsNullOrEmpty(st))
                {
                    string first = st.Split('\n')[0].Trim();
                    text += " (" + first + ")";
                }
            }
            Write(LogType.Exception, text, e.StackTrace ?? "");
        }
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message); }
        public static void Break() { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }
        public static void ClearDeveloperConsole() { }

        static void Write(LogType type, object message) { Write(type, message, ""); }

        static void Write(LogType type, object message, string stack)
        {
            string text = message == null ? "Null" : message.ToString();
            if (Engine.LogToConsole)
            {
                string line = type == LogType.Log ? text : (type == LogType.Warning ? "[Warning] " : type == LogType.Exception ? "[Exception] " : "[Error] ") + text;
                Console.Out.WriteLine(line.Replace("\r", "").Replace("\n", " | "));
            }
            Application.RaiseLog(text, stack, type);
        }
    }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8,
        Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17,
        Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26,
        Polish = 27, Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34,
        Swedish = 35, Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41,
        Unknown = 42, Hungarian = 18
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13,
        LinuxEditor = 16, WebGLPlayer = 17
    }

    public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        public static event Action quitting;

        internal static void RaiseLog(string text, string stack, LogType type)
        {
            LogCallback a = logMessageReceived, b = logMessageReceivedThreaded;
            if (a != null) a(text, stack, type);
            if (b != null) b(text, stack, type);
        }
        internal static void RaiseQuitting() { if (quitting != null) quitting(); }
        internal static void ResetState()
        {
            logMessageReceived = null;
            logMessageReceivedThreaded = null;
            quitting = null;
            runInBackground = false;
        }

        [Obsolete] public static void RegisterLogCallback(LogCallback handler) { logMessageReceived += handler; }

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(Engine.SaveFolder);
                return Engine.SaveFolder;
            }
        }
        public static string temporaryCachePath { get { return persistentDataPath; } }
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static SystemLanguage systemLanguage { get { return Engine.SystemLanguage; } }
        public static NetworkReachability internetReachability { get { return Engine.InternetReachability; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return true; } }
        public static bool isFocused { get { return true; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string version { get; set; } = "1.0";
        public static string unityVersion { get { return "5.6.0f3"; } }
        public static string productName { get; set; } = "Game";
        public static string companyName { get; set; } = "";
        public static string identifier { get; set; } = "com.game.stand-in";
        [Obsolete] public static string bundleIdentifier { get { return identifier; } }
        public static int loadedLevel { get { return Engine.s_ActiveScene.buildIndex; } }
        public static string loadedLevelName { get { return Engine.s_ActiveScene.name; } }
        public static void Quit() { Engine.RequestQuit(); }
        public static void Quit(int exitCode) { Engine.RequestQuit(); }
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
        [Obsolete] public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(index); }
        [Obsolete] public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
    }

    /// PlayerPrefs kept in <SaveFolder>/PlayerPrefs.json, written by Save() (and on quit).
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;
        static string s_LoadedFrom;

        static string FilePath { get { return Path.Combine(Engine.SaveFolder, "PlayerPrefs.json"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values != null && s_LoadedFrom == Engine.SaveFolder) return s_Values;
                s_Values = new Dictionary<string, object>();
                s_LoadedFrom = Engine.SaveFolder;
                if (File.Exists(FilePath))
                {
                    JObject o = JObject.Parse(File.ReadAllText(FilePath));
                    foreach (KeyValuePair<string, JToken> kv in o)
                    {
                        switch (kv.Value.Type)
                        {
                            case JTokenType.Integer: s_Values[kv.Key] = kv.Value.Value<int>(); break;
                            case JTokenType.Float: s_Values[kv.Key] = kv.Value.Value<float>(); break;
                            default: s_Values[kv.Key] = kv.Value.Value<string>(); break;
                        }
                    }
                }
                return s_Values;
            }
        }

        internal static void Forget() { s_Values = null; s_LoadedFrom = null; }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }
        public static void Save()
        {
            if (s_Values == null) return;
            Directory.CreateDirectory(s_LoadedFrom);
            JObject o = new JObject();
            foreach (KeyValuePair<string, object> kv in s_Values) o[kv.Key] = JToken.FromObject(kv.Value);
            File.WriteAllText(Path.Combine(s_LoadedFrom, "PlayerPrefs.json"), o.ToString(Formatting.Indented));
        }
    }

    public static class SystemInfo
    {
        /// A stable id kept in <SaveFolder>/device-id.
        public static string deviceUniqueIdentifier
        {
            get
            {
                string path = Path.Combine(Engine.SaveFolder, "device-id");
                if (File.Exists(path))
                {
                    string id = File.ReadAllText(path).Trim();
                    if (id.Length > 0) return id;
                }
                Directory.CreateDirectory(Engine.SaveFolder);
                string nid = Guid.NewGuid().ToString("N");
                File.WriteAllText(path, nid);
                return nid;
            }
        }
        public static string deviceModel { get { return "StandIn"; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static DeviceType deviceType { get { return DeviceType.Handheld; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static int systemMemorySize { get { return 4096; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static string graphicsDeviceName { get { return "None"; } }
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Screen
    {
        public static int width { get { return Engine.ScreenWidth; } }
        public static int height { get { return Engine.ScreenHeight; } }
        public static float dpi { get { return 160f; } }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static bool fullScreen { get; set; } = true;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static Rect safeArea { get { return new Rect(0, 0, width, height); } }
        public static void SetResolution(int w, int h, bool full) { Engine.ScreenWidth = w; Engine.ScreenHeight = h; }
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// No device input: no touches, no keys, unless the host presses a key or touches for a frame.
    public static class Input
    {
        static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        static readonly Queue<Touch[]> s_TouchFrames = new Queue<Touch[]>();
        static Touch[] s_Touches = new Touch[0];
        internal static void EndFrame() { s_KeysDown.Clear(); s_Touches = s_TouchFrames.Count > 0 ? s_TouchFrames.Dequeue() : new Touch[0]; }
        internal static void ResetState() { s_KeysDown.Clear(); s_TouchFrames.Clear(); s_Touches = new Touch[0]; mousePosition = Vector3.zero; }
        /// Host: the key reads as pressed (GetKeyDown/GetKey/GetKeyUp) until the end of the next frame.
        public static void PressKey(KeyCode key) { s_KeysDown.Add(key); }
        /// Host (EasyTouch's touch Raise... do it): the fingers on the screen for one coming frame;
        /// each call adds the next frame's touches.
        public static void QueueTouches(int fingers, TouchPhase phase, Vector2 position, Vector2 delta)
        {
            Touch[] frame = new Touch[fingers];
            for (int i = 0; i < fingers; i++) frame[i] = new Touch { fingerId = i, position = position, rawPosition = position, deltaPosition = delta, phase = phase, tapCount = 1 };
            if (s_Touches.Length == 0 && s_TouchFrames.Count == 0) s_Touches = frame;
            else s_TouchFrames.Enqueue(frame);
        }

        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_Touches.Length) throw new ArgumentException("Index out of bounds.");
            return s_Touches[index];
        }
        public static bool touchSupported { get { return true; } }
        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get { return Vector2.zero; } }
        public static bool anyKey { get { return s_KeysDown.Count > 0; } }
        public static bool anyKeyDown { get { return s_KeysDown.Count > 0; } }
        public static string inputString { get { return ""; } }
        public static Vector3 acceleration { get { return Vector3.zero; } }
        public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
        public static bool GetKey(KeyCode key) { return s_KeysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_KeysDown.Contains(key); }
        public static bool GetKeyDown(string name) { return false; }
        public static bool GetKey(string name) { return false; }
        public static bool GetKeyUp(string name) { return false; }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
        public static bool GetButton(string name) { return false; }
        public static bool GetButtonDown(string name) { return false; }
        public static bool GetButtonUp(string name) { return false; }
        public static float GetAxis(string name) { return 0f; }
        public static float GetAxisRaw(string name) { return 0f; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127, Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262,
        Keypad7 = 263, Keypad8 = 264, Keypad9 = 265, KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275,
        LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281, F1 = 282, F2 = 283, F3 = 284,
        F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293, RightShift = 303,
        LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308, Menu = 319,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    [Serializable]
    public struct LayerMask
    {
        int m_Mask;
        public int value { get { return m_Mask; } set { m_Mask = value; } }
        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask m = new LayerMask(); m.m_Mask = intVal; return m; }

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < 32; i++) if (Engine.s_Layers[i] != null && Engine.s_Layers[i] == layerName) return i;
            return -1;
        }
        public static string LayerToName(int layer)
        {
            return layer < 0 || layer > 31 ? "" : Engine.s_Layers[layer] ?? "";
        }
        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (string n in layerNames)
            {
                int l = NameToLayer(n);
                if (l >= 0) m |= 1 << l;
            }
            return m;
        }
    }
}
