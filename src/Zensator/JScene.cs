using UnityEngine;

namespace Zensator
{
    /// <summary>
    /// Base of a scene object. JSceneManager switches scenes by activating and deactivating their
    /// GameObjects, so OnEnable and OnDisable mark a scene being entered and left.
    /// </summary>
    public class JScene : MonoBehaviour
    {
        public virtual void OnEnable()
        {
        }

        public virtual void OnDisable()
        {
        }
    }
}
