// Stand-in for the Unity engine: UnityEngine.AudioClip and AudioSource, a sound device that writes what it plays to the log.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        private AudioClip m_Clip;
        private bool m_Loop;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public void Play()
        {
            if (m_Clip == null)
            {
                return;
            }
            Debug.Log("[Sound] " + m_Clip.name);
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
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
