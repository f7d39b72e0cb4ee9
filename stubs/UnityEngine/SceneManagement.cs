// Stands in for UnityEngine.SceneManagement: scenes the host registered, switched at the end of a frame.
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly int m_Handle;
        readonly string m_Name;

        internal Scene(int handle, string name) { m_Handle = handle; m_Name = name; }

        public int handle { get { return m_Handle; } }
        public string name { get { return m_Name ?? ""; } }
        public override bool Equals(object o) { return o is Scene && ((Scene)o).m_Handle == m_Handle; }
        public override int GetHashCode() { return m_Handle; }
    }

    public static class SceneManager
    {
        /// Switches scene at the end of the current frame (at once when called outside a frame).
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(sceneBuildIndex); }
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
    }
}
