// Stand-in for Unity's Time, Random, Debug and Application (the engine is not available here).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXWebPlayer = 3,
        WindowsWebPlayer = 5,
        Android = 11
    }

    public enum SystemLanguage
    {
        English = 10,
        Korean = 23
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        // One frame of dt real seconds (EngineLoop.Tick).
        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            // fixedDeltaTime is overwritten with each frame's scaled delta here, while in Unity it
            // is a fixed step that only changes when assigned.
            fixedDeltaTime = deltaTime;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
            frameCount++;
        }

        internal static void ResetTime()
        {
            deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = timeSinceLevelLoad = 0f;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public static class Random
    {
        static System.Random s_random = new System.Random();

        public static void InitState(int seed) { s_random = new System.Random(seed); }


        /// <summary>
        /// max at or below min gives min here, while Unity gives a value between the two when max
        /// is below min and returns min only when they are equal.
        /// </summary>
        public static int Range(int min, int max) { return max <= min ? min : s_random.Next(min, max); }

        /// <summary>
        /// max is never returned here because NextDouble stays below 1, while Unity's float Range
        /// includes max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)s_random.NextDouble() * (max - min); }

        public static float value { get { return (float)s_random.NextDouble(); } }
    }

    public static class Debug
    {
        static readonly bool s_verbose = Environment.GetEnvironmentVariable("MINEBREAKER_LOG") == "1";


        /// <summary>
        /// Log and LogWarning print only when MINEBREAKER_LOG is 1, errors and exceptions always;
        /// Unity logs every level, and the context argument is ignored here.
        /// </summary>
        static void Write(string level, object message, bool always)
        {
            if (s_verbose || always) Console.Error.WriteLine(level + message);
        }

        public static void Log(object message) { Write("", message, false); }
        public static void Log(object message, Object context) { Write("", message, false); }
        public static void LogWarning(object message) { Write("Warning: ", message, false); }
        public static void LogWarning(object message, Object context) { Write("Warning: ", message, false); }
        public static void LogError(object message) { Write("Error: ", message, true); }
        public static void LogError(object message, Object context) { Write("Error: ", message, true); }
        public static void LogException(Exception exception) { Write("Exception: ", exception, true); }
        public static void LogException(Exception exception, Object context) { Write("Exception: ", exception, true); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Application
    {
        static string s_dataPath;
        static string s_persistentDataPath;

        // The game's src/Assets folder, found from the program folder up to the repository root.
        public static string dataPath
        {
            get { return s_dataPath ?? (s_dataPath = FindDataPath()); }
            set { s_dataPath = value; }
        }

        static string FindDataPath()
        {
            for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                if (File.Exists(Path.Combine(d.FullName, "Minebreaker.slnx")))
                    return Path.Combine(d.FullName, "src", "Assets").Replace('\\', '/');
            return Path.Combine(AppContext.BaseDirectory, "Assets").Replace('\\', '/');
        }

        // $MINEBREAKER_DATA, else ~/.minebreaker; created on demand.
        public static string persistentDataPath
        {
            get
            {
                string p = s_persistentDataPath ?? Environment.GetEnvironmentVariable("MINEBREAKER_DATA");
                if (string.IsNullOrEmpty(p))
                    p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".minebreaker");
                Directory.CreateDirectory(p);
                return p.Replace('\\', '/');
            }
            set { s_persistentDataPath = value; }
        }


        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        // The device's language: $MINEBREAKER_LANGUAGE (a SystemLanguage name), else English.
        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage language;
                return Enum.TryParse(Environment.GetEnvironmentVariable("MINEBREAKER_LANGUAGE"), out language) ? language : SystemLanguage.English;
            }
        }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static string version { get; set; } = "1.0";
        public static bool isPlaying { get { return true; } }

        public static bool quitRequested;

        public static void Quit()
        {
            if (!quitRequested) EngineLoop.SendApplicationQuit();
            quitRequested = true;
            EngineLoop.Report("quit", "");
        }

        public static void OpenURL(string url) { EngineLoop.Report("url", url); }
    }
}
