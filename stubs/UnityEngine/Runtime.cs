// Stand-in for the Unity engine's runtime services: Time, Input, Application, Debug, Screen,
// Resources and Profiler. Time is virtual: the host's Engine.Tick advances it.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Time moves only when Engine calls Advance, so realtimeSinceStartup follows this virtual
    /// clock rather than the wall clock as in Unity.
    /// </summary>
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup => unscaledTime;
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt; unscaledTime += dt;
            deltaTime = dt * timeScale; time += deltaTime;
        }
        internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = 0; timeScale = 1; }
    }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, KeypadEnter = 271, UpArrow = 273, DownArrow = 274 }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_Queued = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>();

        /// <summary>Host side: the key goes down during the next frame.</summary>
        public static void PressKey(KeyCode key) { lock (s_Queued) s_Queued.Add(key); }
        public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
        /// <summary>
        /// Reads the same set as GetKeyDown: true only in the frame after PressKey, where Unity's
        /// GetKey stays true while the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) => s_Down.Contains(key);

        internal static void BeginFrame() { lock (s_Queued) { s_Down.UnionWith(s_Queued); s_Queued.Clear(); } }
        internal static void EndFrame() => s_Down.Clear();
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        /// <summary>The data folder the player is given.</summary>
        public static string dataPath { get; set; } = Path.GetFullPath("Data");
        public static string version { get; set; } = "1.0.0";
        public static int targetFrameRate { get; set; } = 30;

        /// <summary>What quitting does after OnApplicationQuit: ends the process (threads included) unless the host replaces it.</summary>
        public static Action quitHandler = () => Environment.Exit(0);
        public static void Quit()
        {
            Engine.Quit();
            quitHandler();
        }
        /// <summary>
        /// Only logs the URL; Unity opens it with the system's handler.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("[OpenURL] " + url);

        internal static void Log(string message, string stack, LogType type)
        {
            Console.WriteLine(type == LogType.Log ? message : type + ": " + message);
            logMessageReceived?.Invoke(message, stack, type);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Application.Log(message?.ToString() ?? "Null", "", LogType.Log);
        public static void LogWarning(object message) => Application.Log(message?.ToString(), "", LogType.Warning);
        public static void LogError(object message) => Application.Log(message?.ToString(), "", LogType.Error);
        public static void LogException(Exception exception) =>
            Application.Log(exception.GetType().Name + ": " + exception.Message, exception.StackTrace, LogType.Exception);
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        /// <summary>
        /// Applies the size at once and ignores fullscreen; Unity switches when the current frame
        /// ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width; Screen.height = height;
        }
    }

    public static class Resources
    {
        /// <summary>Loads a text asset from the data folder's Resources/ (name plus .txt or .bytes).</summary>
        public static T Load<T>(string path) where T : Object
        {
            foreach (var ext in new[] { ".txt", ".bytes", "" })
            {
                var file = Path.Combine(Application.dataPath, "Resources", path + ext);
                if (typeof(T) == typeof(TextAsset) && File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = path } as T;
            }
            return null;
        }
    }
}

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        public static long GetTotalAllocatedMemoryLong() => GC.GetTotalMemory(false);
    }
}
