// Stands in for the Unity-Logs-Viewer "Reporter" component: draws nothing.
using UnityEngine;

public class Reporter : MonoBehaviour
{
    /// Called from OnGUI; there is no immediate-mode GUI here, so it draws nothing.
    public void OnGUIDraw() { }
}
