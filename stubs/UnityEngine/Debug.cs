// Stand-in for the Unity engine: Debug writes to the console and raises
// Application.logMessageReceived; Application holds the player's paths and flags, and Quit ends the loop.
using System;
using System.IO;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        static void Write(LogType type, string message, string stackTrace)
        {
            Console.WriteLine(type == LogType.Log ? message : $"[{type}] {message}");
            Application.RaiseLog(message, stackTrace, type);
        }

        public static void Log(object message) => Write(LogType.Log, message?.ToString(), Environment.StackTrace);

        public static void LogWarning(object message) => Write(LogType.Warning, message?.ToString(), Environment.StackTrace);

        public static void LogWarning(object message, Object context) => LogWarning(message);

        public static void LogError(object message) => Write(LogType.Error, message?.ToString(), Environment.StackTrace);

        public static void LogError(object message, Object context) => LogError(message);

        public static void LogException(Exception exception) =>
            Write(LogType.Exception, $"{exception.GetType().Name}: {exception.Message}", exception.StackTrace ?? "");

        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));

        public static void LogFormat(Object context, string format, params object[] args) => LogFormat(format, args);

        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));

        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));

        public static void LogErrorFormat(Object context, string format, params object[] args) => LogErrorFormat(format, args);
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            try
            {
                logMessageReceived?.Invoke(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                Console.WriteLine($"[Exception] in a log handler: {e.Message}");
            }
        }

        public static bool isPlaying => true;

        public static bool isEditor => false;

        public static bool isMobilePlatform => false;

        /// <summary>The player's data folder; the host may point it elsewhere before boot.</summary>
        public static string persistentDataPath { get; set; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "DefaultCompany", "ElviTra");

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Player.Quit();
        }

        /// <summary>
        /// This only logs the address, whereas Unity's Application.OpenURL hands it to the system
        /// to open.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log($"Application.OpenURL: {url}");

        /// <summary>
        /// Any non-empty name counts as loadable here, whereas Unity checks the name against the
        /// scenes the player can actually load.
        /// </summary>
        public static bool CanStreamedLevelBeLoaded(string levelName) => !string.IsNullOrEmpty(levelName);
    }
}
