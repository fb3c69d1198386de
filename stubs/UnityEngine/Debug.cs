// Stand-in for UnityEngine.Debug (engine stand-in, see README): writes to the console as Unity's console
// would show it (warnings, errors and exceptions marked, an exception with its stack) and raises
// Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        /// <summary>Where the log goes (the console by default).</summary>
        internal static System.IO.TextWriter s_out;

        public static void Log(object message) { Write(LogType.Log, message, null); }
        public static void LogWarning(object message) { Write(LogType.Warning, message, null); }
        public static void LogError(object message) { Write(LogType.Error, message, null); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().FullName + ": " + exception.Message, exception.StackTrace); }

        static void Write(LogType type, object message, string stack)
        {
            string text = message == null ? "Null" : message.ToString();
            System.IO.TextWriter w = s_out ?? Console.Out;
            switch (type)
            {
                case LogType.Log: w.WriteLine(text); break;
                case LogType.Warning: w.WriteLine("Warning: " + text); break;
                case LogType.Error: w.WriteLine("Error: " + text); break;
                default: w.WriteLine("Exception: " + text + Environment.NewLine + stack); break;
            }
            Application.RaiseLog(text, stack ?? string.Empty, type);
        }
    }
}
