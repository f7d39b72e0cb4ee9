// Stands in for the Google Analytics V4 plugin: events are recorded and logged, never sent.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public static GoogleAnalyticsV4 instance;
    static readonly List<string> s_Events = new List<string>();

    /// "category/action/label/value" of every event logged so far.
    public static IReadOnlyList<string> Events { get { return s_Events; } }

    internal static void ResetState() { instance = null; s_Events.Clear(); }

    void Awake() { instance = this; }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        string e = eventCategory + "/" + eventAction + "/" + eventLabel + "/" + value;
        s_Events.Add(e);
        Debug.Log("GoogleAnalytics.LogEvent " + e);
    }
}
