// Stands in for the Unity-Logs-Viewer "Reporter" component: keeps the log lines; draws nothing.
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
    public bool show;
    public int numOfCircleToShow = 1;
    public bool Initialized;
    [System.NonSerialized] public readonly List<string> logs = new List<string>();

    void OnEnable() { Application.logMessageReceived += CaptureLog; }
    void OnDisable() { Application.logMessageReceived -= CaptureLog; }

    void CaptureLog(string condition, string stackTrace, LogType type) { logs.Add(type + ": " + condition); }

    /// Called from OnGUI; there is no immediate-mode GUI here, so it draws nothing.
    public void OnGUIDraw() { }

    public void doShow() { show = true; }
    public void reset() { logs.Clear(); }
}
