// Stand-in for the Unity engine: UnityEngine.Texture and Sprite (sizes and names only, no pixels).
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; }

        public int height { get; }
    }

    public class Sprite : Object
    {
    }
}
