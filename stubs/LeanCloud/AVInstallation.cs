// Stands in for LeanCloud.AVInstallation (LeanCloud .NET SDK): this device's push installation, cached in AVClient.DeviceFolder.
using System;

namespace LeanCloud
{
    public class AVInstallation : AVObject
    {
        private static readonly DeviceSlot<AVInstallation> s_current = new DeviceSlot<AVInstallation>("LeanCloud.Installation.json");

        internal AVInstallation() : base("_Installation")
        {
        }

        /// <summary>Made with a new installationId the first time the device asks, and kept from then on.</summary>
        public static AVInstallation CurrentInstallation
        {
            get
            {
                AVInstallation installation = s_current.Get(() => new AVInstallation());
                if (installation == null)
                {
                    installation = new AVInstallation();
                    installation["installationId"] = Guid.NewGuid().ToString();
                    installation["deviceType"] = "android";
                    s_current.Set(installation);
                }
                return installation;
            }
        }

        internal override void Save()
        {
            base.Save();
            if (s_current.Holds(this))
            {
                s_current.Set(this);
            }
        }
    }
}
