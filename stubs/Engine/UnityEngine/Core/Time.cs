// Stand-in for the Unity engine: UnityEngine.Time (driven by Engine.Step).
namespace UnityEngine
{
    public static class Time
    {
        internal static double s_time;

        public static float deltaTime { get; internal set; }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float time
        {
            get { return (float)s_time; }
        }

        public static float timeScale { get; set; } = 1f;

        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            s_time = 0;
            deltaTime = 0f;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
