// Stand-in for Unity's platform services: Time, Debug, Application, Screen, SystemInfo and
// PlayerPrefs (kept as a JSON file in Application.persistentDataPath).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
        /// <summary>The fixed step of the simulated frame loop.</summary>
        public static float deltaTime
        {
            // Unity measures real frame time; here every frame is one fixed step, e.g.
            // targetFrameRate -1 gives 1/30 ≈ 0.033 s, times timeScale.
            get { return (Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 30) * timeScale; }
        }
    }

    public static class Debug
    {
        /// <summary>Where log lines go; standard error unless the host points it elsewhere.</summary>
        public static TextWriter output = Console.Error;
        public static void Log(object message) { output.WriteLine(message); }
        public static void LogWarning(object message) { output.WriteLine("Warning: " + message); }
        public static void LogError(object message) { output.WriteLine("Error: " + message); }
    }

    public enum RuntimePlatform { OSXEditor, WindowsEditor, Android, IPhonePlayer, LinuxPlayer }
    public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English, Unknown }

    public static class Application
    {
        private static string dataPath = Path.Combine(Path.GetTempPath(), "wordgame-data");
        /// <summary>Set by the host (the Player's --data option, or a test's own folder).</summary>
        public static string persistentDataPath
        {
            get { return dataPath; }
            set { dataPath = value; PlayerPrefs.Reload(); }
        }
        /// <summary>
        /// Fixed values in this stub, where Unity reports the running device and its language.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>URLs opened, newest last.</summary>
        public static readonly List<string> openedURLs = new List<string>();
        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
            Debug.Log("OpenURL: " + url);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed portrait size; Unity reports the real screen.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "stand-in-device"; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;
        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        internal static void Reload() { values = null; }
        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }
        private static void Write()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static string GetString(string key, string defaultValue = "")
        {
            string v;
            return Values.TryGetValue(key, out v) ? v : defaultValue;
        }
        /// <summary>
        /// Each change is written to the file at once, whereas Unity writes on Save or quit.
        /// </summary>
        public static void SetString(string key, string value) { Values[key] = value; Write(); }
        public static void DeleteKey(string key) { Values.Remove(key); Write(); }
    }
}
