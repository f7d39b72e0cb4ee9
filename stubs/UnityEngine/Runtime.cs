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
        public static int frameCount { get { return Engine.s_FrameCount; } }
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

        public static int Range(int min, int max) { return max <= min ? min : s_Random.Next(min, max); }
        /// <summary>
        /// NextDouble stays below 1, so max itself is never returned. Unity's float Range includes
        /// max. With min 2 and max 4, a draw of 0.5 gives 2 + 0.5 * 2 = 3.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)s_Random.NextDouble() * (max - min); }
        /// <summary>
        /// Lies in [0, 1) here, while Unity's Random.value can also return 1.
        /// </summary>
        public static float value { get { return (float)s_Random.NextDouble(); } }
        public static Vector2 insideUnitCircle
        {
            get
            {
                float a = value * Mathf.PI * 2f, r = Mathf.Sqrt(value);
                return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r);
            }
        }
    }

    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        /// <summary>
        /// Fixed at true, as in the Unity editor, even though the host is not a development build.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogException(Exception exception) { LogException(exception, null); }
        public static void LogException(Exception e, Object context)
        {
            while (e is System.Reflection.TargetInvocationException && e.InnerException != null) e = e.InnerException;
            while (e is AggregateException && ((AggregateException)e).InnerExceptions.Count == 1) e = e.InnerException;
            string text = e.GetType().Name + ": " + e.Message;
            string st = e.StackTrace;
            if (!string.IsNullOrEmpty(st))
            {
                string first = st.Split('\n')[0].Trim();
                text += " (" + first + ")";
            }
            Write(LogType.Exception, text, e.StackTrace ?? "");
        }
        /// <summary>
        /// Does nothing here, where Unity pauses the editor.
        /// </summary>
        public static void Break() { }
        /// <summary>
        /// Draws nothing here; the ray and colour are ignored, whereas Unity shows the ray in the
        /// Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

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
        Chinese = 6, English = 10, Japanese = 22, ChineseSimplified = 40, ChineseTraditional = 41
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string text, string stack, LogType type)
        {
            LogCallback a = logMessageReceived;
            if (a != null) a(text, stack, type);
        }
        internal static void ResetState()
        {
            logMessageReceived = null;
        }

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(Engine.SaveFolder);
                return Engine.SaveFolder;
            }
        }
        public static SystemLanguage systemLanguage { get { return Engine.SystemLanguage; } }
        public static NetworkReachability internetReachability { get { return Engine.InternetReachability; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool isPlaying { get { return true; } }
        public static void Quit() { Engine.RequestQuit(); }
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

        public static void SetString(string key, string value) { Values[key] = value ?? ""; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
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
    }

    public static class Screen
    {
        public static int width { get { return Engine.ScreenWidth; } }
        public static int height { get { return Engine.ScreenHeight; } }
    }

    public enum TouchPhase { Began = 0, Moved = 1, Ended = 3 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// No device input: no touches, no keys, unless the host presses a key or touches for a frame.
    public static class Input
    {
        static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        static readonly Queue<Touch[]> s_TouchFrames = new Queue<Touch[]>();
        static Touch[] s_Touches = new Touch[0];
        internal static void EndFrame() { s_KeysDown.Clear(); s_Touches = s_TouchFrames.Count > 0 ? s_TouchFrames.Dequeue() : new Touch[0]; }
        internal static void ResetState() { s_KeysDown.Clear(); s_TouchFrames.Clear(); s_Touches = new Touch[0]; }
        /// Host: the key reads as pressed (GetKeyDown) until the end of the next frame.
        public static void PressKey(KeyCode key) { s_KeysDown.Add(key); }
        /// Host (EasyTouch's touch Raise... do it): the fingers on the screen for one coming frame;
        /// each call adds the next frame's touches.
        public static void QueueTouches(int fingers, TouchPhase phase, Vector2 position, Vector2 delta)
        {
            Touch[] frame = new Touch[fingers];
            for (int i = 0; i < fingers; i++) frame[i] = new Touch { position = position, deltaPosition = delta, phase = phase };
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
        public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
    }

    public enum KeyCode
    {
        Return = 13, KeypadEnter = 271
    }

    [Serializable]
    public struct LayerMask
    {
        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < 32; i++) if (Engine.s_Layers[i] != null && Engine.s_Layers[i] == layerName) return i;
            return -1;
        }
    }
}
