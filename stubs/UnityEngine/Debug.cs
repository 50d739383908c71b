// Stand-in for UnityEngine.Debug and UnityEngine.ILogger: log lines go to standard error while
// Debug.unityLogger.logEnabled is on.
using System;

namespace UnityEngine
{
    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    internal sealed class StandInLogger : ILogger
    {
        public bool logEnabled { get; set; } = true;
    }

    public static class Debug
    {
        public static ILogger unityLogger { get; } = new StandInLogger();
        static void Write(string kind, object message)
        {
            if (unityLogger.logEnabled) Console.Error.WriteLine(kind + message);
        }
        public static void Log(object message) => Write("", message);
        public static void Log(object message, Object context) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogWarning(object message, Object context) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogError(object message, Object context) => Write("Error: ", message);
        public static void LogException(Exception exception) => Write("", exception?.GetType().Name + ": " + exception?.Message);
        public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
    }
}
