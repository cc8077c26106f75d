// Stand-in for UnityEngine.Debug: messages are kept in Debug.logs (errors prefixed "Error: ") and echoed
// to the console when Debug.echo is on.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        public static readonly List<string> logs = new List<string>();
        public static bool echo;

        static void Write(string line) { logs.Add(line); if (echo) Console.WriteLine(line); }
        public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Write("Warning: " + message); }
        public static void LogError(object message) { Write("Error: " + message); }
        public static void LogException(Exception e) { Write("Error: " + e); }
    }
}
