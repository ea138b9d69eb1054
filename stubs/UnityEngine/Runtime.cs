// Stand-in for the Unity engine's runtime services: Time, PlayerPrefs (kept in a file beside the
// program), Input (keys that the host sets down for one frame), Screen, Application (OpenURL prints
// the URL), Graphics, QualitySettings, Debug (printing to standard output) and Random.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class PlayerPrefs
    {
        public static string FilePath = Path.Combine(System.AppContext.BaseDirectory, "PlayerPrefs.txt");
        private static Dictionary<string, string> Values;

        private static Dictionary<string, string> Load()
        {
            if (Values == null)
            {
                Values = new Dictionary<string, string>();
                foreach (string Line in File.Exists(FilePath) ? File.ReadAllLines(FilePath) : new string[0])
                {
                    string[] Parts = Line.Split('\t');
                    Values[Parts[0]] = Parts[1];
                }
            }
            return Values;
        }

        /// <summary>
        /// Every set writes the whole store to the file at once. Unity instead keeps changes in
        /// memory until Save is called or the application quits.
        /// </summary>
        private static void Set(string Key, string Value)
        {
            Load()[Key] = Value;
            Save();
        }

        public static void Save()
        {
            var Lines = new List<string>();
            foreach (KeyValuePair<string, string> Pair in Load())
            {
                Lines.Add(Pair.Key + "\t" + Pair.Value);
            }
            File.WriteAllLines(FilePath, Lines);
        }

        public static bool HasKey(string Key) { return Load().ContainsKey(Key); }
        public static void SetInt(string Key, int Value) { Set(Key, Value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string Key, float Value) { Set(Key, Value.ToString("R", CultureInfo.InvariantCulture)); }

        public static int GetInt(string Key, int DefaultValue = 0)
        {
            return HasKey(Key) ? int.Parse(Values[Key], CultureInfo.InvariantCulture) : DefaultValue;
        }

        public static float GetFloat(string Key, float DefaultValue = 0f)
        {
            return HasKey(Key) ? float.Parse(Values[Key], CultureInfo.InvariantCulture) : DefaultValue;
        }

        public static void DeleteAll()
        {
            Load().Clear();
            Save();
        }
    }

    public enum KeyCode
    {
        Escape,
        Mouse0,
        JoystickButton1,
        JoystickButton3
    }

    public static class Input
    {
        /// <summary>
        /// The host adds the keys that go down; they are cleared at the end of the frame.
        /// </summary>
        public static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
        /// <summary>
        /// This can be set here so the host can supply the tilt; Unity's acceleration is read-only
        /// and comes from the device.
        /// </summary>
        public static Vector3 acceleration { get; set; }

        public static bool GetKeyDown(KeyCode Key)
        {
            return KeysDown.Contains(Key);
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; }
    }

    public static class Application
    {
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; }
        /// <summary>
        /// This can be set here, while Unity's identifier is read-only and comes from the player
        /// settings.
        /// </summary>
        public static string identifier { get; set; } = "";

        public static void OpenURL(string Url)
        {
            System.Console.WriteLine("OpenURL: " + Url);
        }
    }

    public static class Graphics
    {
        public static Rendering.GraphicsTier activeTier { get; set; } = Rendering.GraphicsTier.Tier1;
    }

    public static class QualitySettings
    {
        private static int Level;

        public static void SetQualityLevel(int Index) { Level = Index; }
        public static int GetQualityLevel() { return Level; }
    }

    public static class Debug
    {
        public static void Log(object Message)
        {
            System.Console.WriteLine(Message);
        }

        public static void LogError(object Message, Object Context = null)
        {
            System.Console.WriteLine("Error: " + Message + (Context == null ? "" : " (" + Context.name + ")"));
        }
    }

    public static class Random
    {
        private static readonly System.Random Source = new System.Random();

        /// <summary>
        /// An int from Min up to but not including Max.
        /// </summary>
        public static int Range(int Min, int Max)
        {
            return Source.Next(Min, Max);
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum GraphicsTier
    {
        Tier1,
        Tier2,
        Tier3
    }
}
