// Stands in for LeanCloud.AVClient (LeanCloud .NET SDK): the region switch, plus the two folders this file-backed backend keeps its data in.
using System.IO;

namespace LeanCloud
{
    public static class AVClient
    {
        public enum AVRegion
        {
            CN,
            US
        }

        /// <summary>
        /// The shared backend: users, objects and installations as JSON files, one sub-folder a class.
        /// Every player run on the machine that points here sees the same players.
        /// </summary>
        public static string StorageFolder { get; set; } = Path.Combine(Path.GetTempPath(), "LeanCloud", "Backend");

        /// <summary>
        /// The device: the cached current user and installation (the host points it at the save folder).
        /// </summary>
        public static string DeviceFolder { get; set; } = Path.Combine(Path.GetTempPath(), "LeanCloud", "Device");

        /// <summary>There is one backend here, whatever the region.</summary>
        public static void SwitchAVRegion(AVRegion region)
        {
        }
    }
}
