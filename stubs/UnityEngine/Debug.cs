// Stand-in for the Unity engine (UnityEngine, not rebuilt here): Debug logging to the console, with a hook a host can redirect.
using System;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        /// <summary>When set, every log message goes here instead of the console.</summary>
        public static Action<LogType, string> OnLog;

        /// <summary>
        /// The context argument is ignored here, while Unity uses it to highlight the object.
        /// </summary>
        static void Write(LogType type, object message, Object context)
        {
            string text = message?.ToString() ?? "Null";
            var hook = OnLog;
            if (hook is object) { hook(type, text); return; }
            if (type == LogType.Log) Console.Out.WriteLine(text);
            else Console.Error.WriteLine($"[{type}] {text}");
        }

        public static void Log(object message) => Write(LogType.Log, message, null);
        public static void LogWarning(object message) => Write(LogType.Warning, message, null);
        public static void LogError(object message) => Write(LogType.Error, message, null);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception, null);
        public static void LogException(Exception exception, Object context) => Write(LogType.Exception, exception, context);
    }
}
