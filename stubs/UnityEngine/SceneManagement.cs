// Stands in for UnityEngine.SceneManagement: scenes the host registered, switched at the end of a frame.
using System;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        readonly int m_Handle;
        readonly string m_Name;
        readonly int m_BuildIndex;

        internal Scene(int handle, string name, int buildIndex) { m_Handle = handle; m_Name = name; m_BuildIndex = buildIndex; }

        public int handle { get { return m_Handle; } }
        public string name { get { return m_Name ?? ""; } }
        public int buildIndex { get { return m_BuildIndex; } }
        public bool isLoaded { get { return m_Handle != 0; } }
        public string path { get { return "Assets/Scenes/" + name + ".unity"; } }
        public int rootCount { get { return GetRootGameObjects().Length; } }
        public bool IsValid() { return m_Handle != 0; }
        public GameObject[] GetRootGameObjects() { return Engine.RootsOf(m_Handle); }
        public static bool operator ==(Scene a, Scene b) { return a.m_Handle == b.m_Handle; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Handle != b.m_Handle; }
        public override bool Equals(object o) { return o is Scene && ((Scene)o).m_Handle == m_Handle; }
        public override int GetHashCode() { return m_Handle; }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;

        internal static void RaiseLoaded(Scene s) { if (sceneLoaded != null) sceneLoaded(s, LoadSceneMode.Single); }
        internal static void RaiseUnloaded(Scene s) { if (sceneUnloaded != null && s.buildIndex >= 0) sceneUnloaded(s); }

        public static int sceneCount { get { return 1; } }
        public static int sceneCountInBuildSettings { get { return Engine.SceneCount; } }
        public static Scene GetActiveScene() { return Engine.s_ActiveScene; }
        public static Scene GetSceneAt(int index) { return Engine.s_ActiveScene; }
        public static bool SetActiveScene(Scene scene) { return scene == Engine.s_ActiveScene; }

        /// Switches scene at the end of the current frame (at once when called outside a frame).
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(sceneBuildIndex, null); }
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName, null); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadScene(sceneBuildIndex); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadScene(sceneName); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.RequestScene(sceneBuildIndex, op);
            return op;
        }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.RequestScene(sceneName, op);
            return op;
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return LoadSceneAsync(sceneBuildIndex); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return LoadSceneAsync(sceneName); }
    }
}
