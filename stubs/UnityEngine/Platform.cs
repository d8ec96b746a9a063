// Stand-in for the Unity engine: time, input, screen, log, application, player prefs, resources, gizmos.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Simulated time: every frame is one fixed step.</summary>
    public static class Time
    {
        internal static double elapsed, unscaledElapsed;

        public static float time => (float)elapsed;
        public static float unscaledTime => (float)unscaledElapsed;
        /// <summary>
        /// The fixed step times timeScale in this stub, whereas Unity gives the measured duration
        /// of the last frame.
        /// </summary>
        public static float deltaTime => fixedDeltaTime * timeScale;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            // Through decimal so that 0.02f adds up to round numbers.
            double step = (double)(decimal)fixedDeltaTime;
            frameCount++;
            elapsed += step * timeScale;
            unscaledElapsed += step;
        }

        internal static void Reset()
        {
            elapsed = unscaledElapsed = 0;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }

    /// <summary>Keys pressed by the host are down during the next frame only.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        internal static void Press(KeyCode key) => pressed.Add(key);

        internal static void BeginFrame()
        {
            down.UnionWith(pressed);
            pressed.Clear();
        }

        internal static void EndFrame() => down.Clear();

        internal static void Clear()
        {
            pressed.Clear();
            down.Clear();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 in this stub; Unity reports the actual screen or window size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    /// <summary>Writes to Host.output.</summary>
    public static class Debug
    {
        public static void Log(object message) => Host.Print(message == null ? "Null" : message.ToString());
        public static void LogWarning(object message) => Host.Print("[warning] " + message);
        public static void LogError(object message) => Host.Print("[error] " + message);
        public static void LogException(Exception exception) => Host.Print("[exception] " + exception);
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        /// <summary>
        /// Both draw calls do nothing in this stub; in Unity they draw in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public static class Application
    {
        /// <summary>
        /// Always Android in this stub; Unity reports the platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;

        /// <summary>The folder named by GAME_DATA_PATH, else one under the local application data.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = System.Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "game-data");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// This stub only records the URL and prints it; Unity opens it with the system's default
        /// handler.
        /// </summary>
        public static void OpenURL(string url)
        {
            Host.openedUrls.Add(url);
            Host.Print("[url] " + url);
        }

        /// <summary>
        /// This stub only sets Host.quitRequested and prints; Unity closes the running player.
        /// </summary>
        public static void Quit()
        {
            Host.quitRequested = true;
            Host.Print("[quit]");
        }
    }

    /// <summary>Key-value settings, kept in a JSON file in the persistent data folder by Save.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        /// <summary>Each value is kept as its type letter, a colon and its text.</summary>
        static Dictionary<string, string> Values
        {
            get
            {
                string path = FilePath;
                if (values == null || loadedFrom != path)
                {
                    loadedFrom = path;
                    values = File.Exists(path)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        /// <summary>Forgets unsaved values; the file is read again on the next access.</summary>
        internal static void Unload() => values = null;

        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));

        static string Get(string key, char type) => Values.TryGetValue(key, out string v) && v[0] == type ? v.Substring(2) : null;

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);

        public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string v ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, 'f') is string v ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;

        public static void SetString(string key, string value) => Values[key] = "s:" + value;
        public static void SetInt(string key, int value) => Values[key] = "i:" + value.ToString(CultureInfo.InvariantCulture);
        public static void SetFloat(string key, float value) => Values[key] = "f:" + value.ToString("R", CultureInfo.InvariantCulture);
    }

    /// <summary>Assets the host registered with Host.AddResource.</summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path) => assets.TryGetValue(path, out Object asset) ? asset : null;

        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }
}
