// Stands in for UnityEngine.Analytics: custom events are logged, never sent.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok = 0 }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Dictionary<string, object> copy = eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData);
            List<string> parts = new List<string>();
            foreach (KeyValuePair<string, object> kv in copy) parts.Add(kv.Key + "=" + kv.Value);
            Debug.Log("Analytics.CustomEvent " + customEventName + " {" + string.Join(", ", parts) + "}");
            // Always returns Ok, while Unity can report other results such as TooManyItems.
            return AnalyticsResult.Ok;
        }
    }
}
