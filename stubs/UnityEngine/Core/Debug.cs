// Stand-in for Unity's Debug: log lines go to EngineLoop.LogSink; drawing calls do nothing.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => EngineLoop.Log(Text(message));
        /// <summary>
        /// Warnings and errors are told apart only by a text prefix here, where Unity keeps a log
        /// type on each entry.
        /// </summary>
        public static void LogWarning(object message) => EngineLoop.Log("Warning: " + Text(message));
        public static void LogError(object message) => EngineLoop.Log("Error: " + Text(message));
        public static void LogException(Exception exception) => EngineLoop.Log("Exception: " + exception);

        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

        private static string Text(object message) => message is null ? "Null" : message.ToString();
    }
}
