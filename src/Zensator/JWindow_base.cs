using UnityEngine;

namespace Zensator
{
    /// <summary>
    /// Base of a window. GuiPath is the folder the window prefabs are kept in.
    /// </summary>
    public class JWindow_base : MonoBehaviour
    {
        public static string GuiPath;

        public virtual void OnEnable()
        {
        }
    }
}
