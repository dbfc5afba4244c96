using UnityEngine;

namespace Garmerel.Native.Crossplatform
{
    // The installed build's version name and numeric version code (set by the host, as the store build would carry it).
    public static class DeviceInfo
    {
        public static string BundleVersion
        {
            get { return Application.version; }
        }

        public static int VersionCode { get; set; } = 1;
    }
}
