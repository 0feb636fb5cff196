// Stand-in for the Unity engine: UnityEngine.AudioClip and AudioSource, a sound device that writes what it plays to the log.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        private AudioClip m_Clip;

        public AudioClip clip
        {
            set { m_Clip = value; }
        }

        public bool loop
        {
            set { }
        }

        public void Play()
        {
            if (m_Clip == null)
            {
                return;
            }
            Debug.Log("[Sound] " + m_Clip.name);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
            {
                return;
            }
            Debug.Log("[Sound] " + clip.name);
        }
    }
}
