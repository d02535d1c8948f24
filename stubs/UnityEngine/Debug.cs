// Stand-in for UnityEngine.Debug: log lines go to the host's output while unityLogger.logEnabled.
using System;

namespace UnityEngine
{
    public class Logger
    {
        public bool logEnabled { get; set; } = true;
    }

    public static class Debug
    {
        public static Logger unityLogger { get; } = new Logger();

        /// <summary>
        /// Unity keeps the log type apart from the text; this stub prefixes it.
        /// </summary>
        static void Write(string prefix, object message)
        {
            if (unityLogger.logEnabled)
            {
                EngineLoop.Output.WriteLine(prefix + (message?.ToString() ?? "Null"));
            }
        }

        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogException(Exception exception) => Write("Exception: ", exception);
    }
}
