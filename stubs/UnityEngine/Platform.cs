// Stand-in for the Unity engine's platform services (UnityEngine namespace): time, screen,
// application, input, logging, resources, textures and PlayerPrefs. Settings come from the
// environment: UNITY_SCREEN (WxH, default 640x1136), UNITY_LANGUAGE (a SystemLanguage name, default
// English), UNITY_DATA_PATH (default ./unity-data), UNITY_LOCATION (lat,long; unset: location off).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return Engine.time; } }
        public static float deltaTime { get { return Engine.deltaTime; } }
        /// <summary>
        /// fixedDeltaTime is fixed at 0.02 here, unlike Unity, where it is the project's fixed
        /// timestep and scripts can set it.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public static class Screen
    {
        static int Size(int index)
        {
            string setting = Environment.GetEnvironmentVariable("UNITY_SCREEN");
            string[] parts = string.IsNullOrEmpty(setting) ? new[] { "640", "1136" } : setting.Split('x');
            return int.Parse(parts[index], CultureInfo.InvariantCulture);
        }

        public static int width { get { return Size(0); } }
        public static int height { get { return Size(1); } }
        /// <summary>
        /// Setting orientation here only stores the value: width and height do not swap, unlike
        /// Unity, where the screen rotates to the new orientation.
        /// </summary>
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static bool autorotateToPortrait { get; set; }
    }

    public enum SystemLanguage { Danish, Dutch, English, French, German, Norwegian, Swedish, Unknown }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        internal static bool quitRequested;

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                path = Path.GetFullPath(string.IsNullOrEmpty(path) ? "unity-data" : path);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage language;
                return Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_LANGUAGE"), out language) ? language : SystemLanguage.English;
            }
        }

        /// <summary>
        /// This stub always reports a local-network connection, unlike Unity, which reports the
        /// device's current connection, including NotReachable.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        /// <summary>
        /// The URL is only printed to standard output; unlike Unity, no browser or other app is
        /// opened.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
        public static void Quit() { quitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        internal byte[] data;
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    /// <summary>Reads files from the Resources folder beside the program; the extension is left out of the path.</summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null)
                return null;
            // Any file whose name matches, whatever its extension, comes back as a Texture2D
            // holding the file's raw bytes, unlike Unity, which returns the asset in its imported
            // type.
            return new Texture2D { name = Path.GetFileNameWithoutExtension(file), data = File.ReadAllBytes(file) };
        }

        /// <summary>
        /// Unloads nothing here, unlike Unity, which frees assets no longer referenced.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public enum KeyCode { None, Escape }

    public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }

    public struct LocationInfo
    {
        public float latitude, longitude;
    }

    /// <summary>Reports UNITY_LOCATION; with it unset the user has location off.</summary>
    public class LocationService
    {
        LocationServiceStatus serviceStatus = LocationServiceStatus.Stopped;

        static string Setting { get { return Environment.GetEnvironmentVariable("UNITY_LOCATION"); } }
        public bool isEnabledByUser { get { return !string.IsNullOrEmpty(Setting); } }
        public LocationServiceStatus status { get { return serviceStatus; } }
        /// <summary>
        /// The status goes straight to Running or Failed, unlike Unity, which passes through
        /// Initializing before a fix arrives.
        /// </summary>
        public void Start() { serviceStatus = isEnabledByUser ? LocationServiceStatus.Running : LocationServiceStatus.Failed; }

        public LocationInfo lastData
        {
            get
            {
                string[] parts = (Setting ?? "0,0").Split(',');
                return new LocationInfo { latitude = float.Parse(parts[0], CultureInfo.InvariantCulture), longitude = float.Parse(parts[1], CultureInfo.InvariantCulture) };
            }
        }
    }

    public static class Input
    {
        internal static KeyCode keyUp;
        static readonly LocationService locationService = new LocationService();
        public static bool GetKeyUp(KeyCode key) { return key == keyUp; }
        public static LocationService location { get { return locationService; } }
    }

    /// <summary>Kept in a file under the data path.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(loadedFrom)
                        ? Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(loadedFrom))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static string GetString(string key, string defaultValue = "") { string v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Values[key] = value; }
        /// <summary>
        /// The file is written only when Save is called, unlike Unity, which also writes the
        /// preferences when the application quits.
        /// </summary>
        public static void Save() { File.WriteAllText(FilePath, Newtonsoft.Json.JsonConvert.SerializeObject(Values)); }
    }
}
