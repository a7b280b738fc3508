// Stand-in for the Unity engine: Debug, whose lines the Host hands to the console.
using System;

namespace UnityEngine
{
    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        public static void Log(object message) { Host.Log(LogType.Log, Text(message)); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Host.Log(LogType.Warning, Text(message)); }
        public static void LogError(object message) { Host.Log(LogType.Error, Text(message)); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception exception) { Host.Log(LogType.Exception, exception.ToString()); }
        /// <summary>
        /// Draws nothing in this stub; Unity shows the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

        static string Text(object message) { return message == null ? "Null" : message.ToString(); }
    }
}
