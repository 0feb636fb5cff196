// Stand-in for the Unity engine: UnityEngine.Debug (console output, raised through Application.logMessageReceived).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        private static readonly object s_lock = new object();
        [ThreadStatic]
        private static bool s_raising;

        public static void Log(object message)
        {
            // Log and LogWarning pass logMessageReceived an empty stack trace in this stub. Unity,
            // by default, passes the script stack trace for these log types too.
            Write(ToText(message), "", LogType.Log);
        }

        public static void LogWarning(object message)
        {
            Write(ToText(message), "", LogType.Warning);
        }

        public static void LogError(object message)
        {
            Write(ToText(message), Environment.StackTrace, LogType.Error);
        }

        public static void LogException(Exception exception)
        {
            Write(exception.GetType().Name + ": " + exception.Message, exception.ToString(), LogType.Exception);
        }

        private static string ToText(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        private static void Write(string condition, string stackTrace, LogType type)
        {
            lock (s_lock)
            {
                switch (type)
                {
                    case LogType.Log:
                        Console.WriteLine(condition);
                        break;
                    case LogType.Warning:
                        Console.WriteLine("[Warning] " + condition);
                        break;
                    case LogType.Exception:
                        Console.Error.WriteLine("[Exception] " + stackTrace);
                        break;
                    default:
                        Console.Error.WriteLine("[Error] " + condition);
                        break;
                }
            }
            if (s_raising)
            {
                return;
            }
            s_raising = true;
            try
            {
                Application.RaiseLog(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("[Exception in logMessageReceived] " + e);
            }
            finally
            {
                s_raising = false;
            }
        }
    }
}
