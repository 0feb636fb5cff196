// Stand-in for the Unity engine: the UnityEngine.SceneManagement namespace (the scripts only import it).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
