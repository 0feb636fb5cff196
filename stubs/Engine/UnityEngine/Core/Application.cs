// Stand-in for the Unity engine: UnityEngine.Application and LogType.
namespace UnityEngine
{
    /// <summary>
    /// Quit only sets Engine.QuitRequested, and IsPlaying always gives true, whatever object is
    /// passed.
    /// </summary>
    public enum LogType
    {
        Error,
        Warning,
        Log,
        Exception
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static string absoluteURL { get; set; } = "";

        public static bool IsPlaying(Object obj)
        {
            return true;
        }

        public static void Quit()
        {
            Engine.QuitRequested = true;
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null)
            {
                handler(condition, stackTrace, type);
            }
        }
    }
}
