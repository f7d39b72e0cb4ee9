// Stands in for the Google Analytics V4 plugin: events are logged, never sent.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public static GoogleAnalyticsV4 instance;

    internal static void ResetState() { instance = null; }

    void Awake() { instance = this; }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.Log("GoogleAnalytics.LogEvent " + eventCategory + "/" + eventAction + "/" + eventLabel + "/" + value);
    }
}
