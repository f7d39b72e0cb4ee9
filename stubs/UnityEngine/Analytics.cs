// Stands in for UnityEngine.Analytics: custom events are recorded (and logged), never sent.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok = 0, NotInitialized = 1, AnalyticsDisabled = 2, TooManyItems = 3, SizeLimitReached = 4, TooManyRequests = 5, InvalidData = 6, UnsupportedPlatform = 7 }
    public enum Gender { Male = 0, Female = 1, Unknown = 2 }

    public static class Analytics
    {
        internal static readonly List<KeyValuePair<string, IDictionary<string, object>>> s_Events = new List<KeyValuePair<string, IDictionary<string, object>>>();

        /// The custom events sent so far: name and data.
        public static IReadOnlyList<KeyValuePair<string, IDictionary<string, object>>> Events { get { return s_Events; } }
        public static bool enabled { get; set; } = true;

        public static AnalyticsResult CustomEvent(string customEventName) { return CustomEvent(customEventName, (IDictionary<string, object>)null); }
        public static AnalyticsResult CustomEvent(string customEventName, Vector3 position)
        {
            return CustomEvent(customEventName, new Dictionary<string, object> { { "x", position.x }, { "y", position.y }, { "z", position.z } });
        }
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Dictionary<string, object> copy = eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData);
            s_Events.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, copy));
            List<string> parts = new List<string>();
            foreach (KeyValuePair<string, object> kv in copy) parts.Add(kv.Key + "=" + kv.Value);
            Debug.Log("Analytics.CustomEvent " + customEventName + " {" + string.Join(", ", parts) + "}");
            return AnalyticsResult.Ok;
        }
        public static AnalyticsResult Transaction(string productId, decimal amount, string currency) { return AnalyticsResult.Ok; }
        public static AnalyticsResult SetUserId(string userId) { return AnalyticsResult.Ok; }
        public static AnalyticsResult SetUserGender(Gender gender) { return AnalyticsResult.Ok; }
        public static AnalyticsResult SetUserBirthYear(int birthYear) { return AnalyticsResult.Ok; }
        public static AnalyticsResult FlushEvents() { return AnalyticsResult.Ok; }
    }
}
