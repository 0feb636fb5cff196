using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace Zensator
{
    /// <summary>
    /// Switches between the JScene objects of the loaded scene: the current one is deactivated and
    /// the chosen one activated. Scene objects start inactive.
    /// </summary>
    public class JSceneManager : MonoBehaviour
    {
        public static JSceneManager Instance;

        private JScene _current;

        public void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Activates the scene whose GameObject has this name.
        /// </summary>
        public Task ChangeScene(string name)
        {
            var scene = FindObjectsOfType<JScene>(true).FirstOrDefault(s => s.gameObject.name == name);
            return changeScene(scene, name);
        }

        /// <summary>
        /// Activates the scene of type T.
        /// </summary>
        public Task ChangeScene<T>() where T : JScene
        {
            var scene = FindObjectsOfType<JScene>(true).OfType<T>().FirstOrDefault();
            return changeScene(scene, typeof(T).Name);
        }

        private Task changeScene(JScene scene, string name)
        {
            if (scene == null)
            {
                JLogger.WriteError("[JSceneManager] Scene not found: " + name);
                return Task.CompletedTask;
            }

            if (_current != null)
            {
                _current.gameObject.SetActive(false);
            }

            _current = scene;
            _current.gameObject.SetActive(true);
            return Task.CompletedTask;
        }
    }
}
