// Plain stand-in for the engine (UnityEngine): Application, PlayerPrefs, QualitySettings, SystemInfo and Debug.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// This path is settable here and defaults to a "persistent" folder under the working
        /// directory, whereas in Unity it is read-only and chosen by the platform.
        /// </summary>
        public static string persistentDataPath { get; set; } = Path.GetFullPath("persistent");
        public static string version { get; } = "1.0";
        public static string LastOpenedUrl { get; private set; }

        public static void OpenURL(string url)
        {
            // The URL is only recorded and printed here, whereas Unity opens it in the system
            // browser.
            LastOpenedUrl = url;
            Console.WriteLine("OpenURL: " + url);
        }
    }

    // Kept in PlayerPrefs.json in the persistent data folder, written on every change.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string> Values
        {
            get
            {
                if (s_Values == null)
                    s_Values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
                return s_Values;
            }
        }
        static void Set(string key, string value)
        {
            Values[key] = value;
            // Every change writes the whole file at once here, whereas Unity keeps changes in
            // memory until Save or a normal quit.
            Save();
        }
        static string Get(string key) => Values.TryGetValue(key, out string v) ? v : null;

        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : defaultValue;
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
        internal static void Reset() => s_Values = null;
    }

    public enum ShadowQuality { Disable, HardOnly, All }

    public static class QualitySettings
    {
        public static ShadowQuality shadows { get; set; } = ShadowQuality.All;
    }

    public static class SystemInfo
    {
        public static string graphicsDeviceVersion => "OpenGL ES 3.0 (stand-in)";
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.Error.WriteLine(exception);
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f) { }
    }
}

namespace UnityEngine.iOS
{
    // Only the namespace is used by the scripts.
    public static class Device { }
}
