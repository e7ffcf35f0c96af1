// Stand-in for Unity's Debug, plain: each log is one line on Console.Out, "[<Time.time:F2>] <Kind>: <message>".
using System;
using System.Globalization;

namespace UnityEngine
{
    public static class Debug
    {
        private static void Write(string kind, string message)
        {
            Console.Out.WriteLine("[" + Time.time.ToString("F2", CultureInfo.InvariantCulture) + "] " + kind + ": " + message);
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        public static void Log(object message)
        {
            Write("Log", Text(message));
        }

        public static void LogError(object message)
        {
            Write("Error", Text(message));
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write("Log", string.Format(format, args));
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            Write("Warning", string.Format(format, args));
        }

        /// <summary>The exception's type and message, and where it was thrown.</summary>
        public static void LogException(Exception exception)
        {
            if (exception == null) { Write("Exception", "Null"); return; }
            string where = "";
            string trace = exception.StackTrace;
            if (!string.IsNullOrEmpty(trace))
            {
                // The first frame in the game's own code, as Unity's console shows the script line.
                string[] frames = trace.Split('\n');
                string first = System.Array.Find(frames, f => !f.Contains(" UnityEngine.")) ?? frames[0];
                if (first.Trim().Length > 0) where = " (" + first.Trim() + ")";
            }
            Write("Exception", exception.GetType().FullName + ": " + exception.Message.Replace('\n', ' ') + where);
        }

        /// <summary>Pauses the editor in Unity; nothing here.</summary>
        public static void Break() { }
    }
}
