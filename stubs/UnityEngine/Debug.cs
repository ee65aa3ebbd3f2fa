// Stand-in for UnityEngine.Debug (Unity engine): each log call prints one line to stdout.
using System;

namespace UnityEngine {
    public static class Debug {
        static void Write(string prefix, object message) {
            // Line breaks become spaces so each message prints as one line, whereas Unity keeps a
            // message's line breaks.
            string text = (message == null ? "Null" : message.ToString()).Replace("\r", "").Replace('\n', ' ');
            lock (Console.Out) {
                Console.Out.WriteLine(prefix + text);
                Console.Out.Flush();
            }
        }

        public static void Log(object message) { Write("", message); }
        public static void Log(object message, Object context) { Write("", message); }
        public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogWarningFormat(string format, params object[] args) { Write("Warning: ", string.Format(format, args)); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogErrorFormat(string format, params object[] args) { Write("Error: ", string.Format(format, args)); }

        public static void LogException(Exception exception) {
            string at = exception.StackTrace?.Split('\n')[0].Trim();
            Write("Exception: ", exception.GetType().FullName + ": " + exception.Message + (at != null ? " " + at : ""));
        }
    }
}
