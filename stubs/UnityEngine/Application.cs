// Stand-in for the Unity engine (Application, Screen, Debug): written from the game's calls.
// Log lines go to Application.logMessageReceived, which the host prints and the tests read.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's LogType, this one has no Assert, so its numeric values differ from Unity's.
    /// </summary>
    public enum LogType { Error, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static bool isPlaying { get { return true; } }

        internal static void Log(LogType type, string message, string stackTrace)
        {
            logMessageReceived?.Invoke(message, stackTrace ?? "", type);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 until SetSize, unlike Unity, which reports the real window size.
        /// </summary>
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;

        internal static void SetSize(int w, int h) { width = w; height = h; }
    }

    public static class Debug
    {
        public static void Log(object message) { Application.Log(LogType.Log, Text(message), null); }

        public static void LogWarning(object message) { Application.Log(LogType.Warning, Text(message), null); }

        public static void LogError(object message) { Application.Log(LogType.Error, Text(message), null); }

        public static void LogException(Exception exception) { Application.Log(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace); }

        static string Text(object message) { return message == null ? "Null" : message.ToString(); }
    }
}
