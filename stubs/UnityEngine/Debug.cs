// Stand-in for the engine's UnityEngine.Debug: log lines go to the console.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>Where log lines go; the console unless the host points it elsewhere.</summary>
        public static Action<LogType, string> LogHandler = (type, message) =>
        {
            if (type == LogType.Log) Console.Out.WriteLine(message);
            else Console.Out.WriteLine($"{type}: {message}");
        };

        public static bool developerConsoleVisible { get; set; }

        public static void Log(object message) => LogHandler(LogType.Log, message?.ToString() ?? "Null");
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => LogHandler(LogType.Warning, message?.ToString() ?? "Null");
        public static void LogError(object message) => LogHandler(LogType.Error, message?.ToString() ?? "Null");
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception exception) => LogHandler(LogType.Exception, exception.ToString());
        public static void LogException(Exception exception, Object context) => LogException(exception);

        /// <summary>
        /// Both DrawLine overloads draw nothing here; the engine's Debug.DrawLine shows the line in
        /// the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }
}
