// Stand-in for UnityEngine.Debug: messages are kept in Debug.logs (errors prefixed "Error: ").
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Nothing reaches a console, unlike Unity; entries just accumulate.
        /// </summary>
        public static readonly List<string> logs = new List<string>();

        static void Write(string line) { logs.Add(line); }
        public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { Write("Error: " + message); }
        public static void LogException(Exception e) { Write("Error: " + e); }
    }
}
