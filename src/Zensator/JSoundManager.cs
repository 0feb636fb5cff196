using System.Linq;
using UnityEngine;

namespace Zensator
{
    /// <summary>
    /// Plays the clips of Clips by name: music through BGMSource, effects through EffectSource.
    /// </summary>
    public class JSoundManager : MonoBehaviour
    {
        public static JSoundManager Instance;

        public AudioSource BGMSource;
        public AudioSource EffectSource;
        public AudioClip[] Clips;

        public void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Starts the music from the beginning, even when the same clip is already playing.
        /// </summary>
        public void PlayBGM(string name, bool loop = true)
        {
            var clip = findClip(name);
            if (clip == null || BGMSource == null)
            {
                return;
            }

            BGMSource.clip = clip;
            BGMSource.loop = loop;
            BGMSource.Play();
        }

        /// <summary>
        /// Plays the effect at once; effects played together overlap.
        /// </summary>
        public void PlayEffectSync(string name, float volume = 1f)
        {
            var clip = findClip(name);
            if (clip == null || EffectSource == null)
            {
                return;
            }

            EffectSource.PlayOneShot(clip, volume);
        }

        private AudioClip findClip(string name)
        {
            var clip = Clips?.FirstOrDefault(c => c != null && c.name == name);
            if (clip == null)
            {
                JLogger.WriteError("[JSoundManager] Clip not found: " + name);
            }
            return clip;
        }
    }
}
