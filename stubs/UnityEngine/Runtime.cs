// Stand-in for the game engine's runtime services (UnityEngine): Time, Random, Input, PlayerPrefs
// kept in a file, Application with LoadLevel and the device language, Resources, Debug.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>The host's frame length, before timeScale.</summary>
        public static float frameTime = 1f / 60f;
        public static float deltaTime;
        public static float timeScale = 1f;
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static int seed { set => generator = new System.Random(value); }
        /// <summary>
        /// NextDouble stays below 1, so value never reaches 1 and the float Range never returns
        /// max, while Unity includes the upper bound in both.
        /// </summary>
        public static float value => (float)generator.NextDouble();
        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
        public static int Range(int min, int max) => max <= min ? min : generator.Next(min, max);
        public static Quaternion rotation => Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f));
    }

    public enum KeyCode { None, Escape }

    public struct Touch
    {
        public Vector2 deltaPosition;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        static Touch? touch;

        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
        public static int touchCount => touch.HasValue ? 1 : 0;
        /// <summary>
        /// The index is ignored: every index gives the one touch, and with no touch Value throws;
        /// Unity throws for an index outside touchCount.
        /// </summary>
        public static Touch GetTouch(int index) => touch.Value;

        /// <summary>The host has no mouse: its drags are touches.</summary>
        public static float GetAxis(string axisName) => 0f;

        /// <summary>The host lets a key go in this frame.</summary>
        public static void ReleaseKey(KeyCode key) => keysUp.Add(key);

        /// <summary>The host's one finger moves by this much in this frame.</summary>
        public static void Drag(float dx, float dy) => touch = new Touch { deltaPosition = new Vector2(dx, dy) };

        internal static void EndFrame()
        {
            keysUp.Clear();
            touch = null;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "ArcheryGame", "PlayerPrefs.txt");

        /// <summary>The file the values are kept in; setting it reads the values from there.</summary>
        public static string path
        {
            get => file;
            set { file = value; values = null; }
        }

        static Dictionary<string, int> Values()
        {
            if (values != null) return values;
            values = new Dictionary<string, int>();
            if (File.Exists(file))
                foreach (string line in File.ReadAllLines(file))
                {
                    int eq = line.LastIndexOf('=');
                    if (eq > 0 && int.TryParse(line.Substring(eq + 1), out int v)) values[line.Substring(0, eq)] = v;
                }
            return values;
        }

        public static bool HasKey(string key) => Values().ContainsKey(key);
        public static int GetInt(string key) => Values().TryGetValue(key, out int v) ? v : 0;
        public static void SetInt(string key, int value) => Values()[key] = value;

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            var lines = new List<string>();
            foreach (var pair in Values()) lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(file, lines);
        }
    }

    public enum SystemLanguage
    {
        Chinese, Dutch, English, French, German, Italian, Japanese, Korean, Portuguese, Russian, Spanish, Swedish, Unknown
    }

    public static class Application
    {
        internal static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        internal static int pendingLevel = -1;
        public static int loadedLevel;

        static readonly Dictionary<string, SystemLanguage> languages = new Dictionary<string, SystemLanguage>
        {
            ["zh"] = SystemLanguage.Chinese, ["nl"] = SystemLanguage.Dutch, ["en"] = SystemLanguage.English,
            ["fr"] = SystemLanguage.French, ["de"] = SystemLanguage.German, ["it"] = SystemLanguage.Italian,
            ["ja"] = SystemLanguage.Japanese, ["ko"] = SystemLanguage.Korean, ["pt"] = SystemLanguage.Portuguese,
            ["ru"] = SystemLanguage.Russian, ["es"] = SystemLanguage.Spanish, ["sv"] = SystemLanguage.Swedish,
        };

        /// <summary>The host registers the builder of scene number level.</summary>
        public static void AddLevel(int level, Action builder) => builders[level] = builder;

        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? string.Empty;
                string code = lang.Length >= 2 ? lang.Substring(0, 2).ToLowerInvariant() : lang;
                return languages.TryGetValue(code, out SystemLanguage l) ? l : SystemLanguage.Unknown;
            }
        }

        public static void LoadLevel(int level) => pendingLevel = level;
        /// <summary>
        /// This only writes the address to the console; Unity opens it with the system.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public static class Resources
    {
        /// <summary>
        /// This only finds path plus .txt in a Resources folder beside the program and always gives
        /// a TextAsset; Unity loads any kind of asset from the project's Resources folders.
        /// </summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
        }
    }

    public static class Debug
    {
        /// <summary>The engine's console is not shown here.</summary>
        public static void Log(object message) { }
    }
}
