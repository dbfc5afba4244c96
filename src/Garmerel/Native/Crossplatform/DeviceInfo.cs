using UnityEngine;

namespace Garmerel.Native.Crossplatform
{
    // The installed build's version name (the engine's Application.version) and its numeric version
    // code, a build setting that a build or a test may set.
    public static class DeviceInfo
    {
        public static string BundleVersion
        {
            get { return Application.version; }
        }

        public static int VersionCode { get; set; } = 1;
    }
}
