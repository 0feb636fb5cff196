// Stand-in for the Unity engine: Screen (size in pixels, set by the host).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }
}
