// Stand-in for UnityEngine.Debug (Unity engine): log lines go to the console and to Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        /// <summary>Turns the console output off (the log event still fires); the tests keep their output short.</summary>
        public static bool Quiet { get; set; }

        static void Write(LogType type, object message)
        {
            string text = message?.ToString() ?? "Null";
            if (!Quiet)
            {
                string prefix = type == LogType.Log ? "" : type + ": ";
                Console.WriteLine(prefix + text);
            }
            // As Unity does, an exception is reported as "Type: message" with the exception's own stack.
            if (message is Exception ex) Application.RaiseLog(ex.GetType().Name + ": " + ex.Message, ex.StackTrace ?? "", type);
            else Application.RaiseLog(text, "", type);
        }

        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception);
    }
}
