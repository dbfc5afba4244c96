using UnityEngine;

namespace Garmerel.Native.Crossplatform
{
    /// <summary>
    /// The installed build's version name (the engine's Application.version) and its numeric version
    /// code.
    /// </summary>
    public static class DeviceInfo
    {
        public static string BundleVersion
        {
            get { return Application.version; }
        }

        public static int VersionCode { get; } = 1;
    }
}
