using UnityEngine;

namespace Garmerel.Native.Crossplatform
{
    // The installed build's version name and its numeric version code.
    public static class DeviceInfo
    {
        public static string BundleVersion
        {
            get { return Application.version; }
        }

        public static int VersionCode { get; } = 1;
    }
}
