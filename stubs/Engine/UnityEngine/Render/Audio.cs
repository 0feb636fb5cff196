// Stand-in for the Unity engine: UnityEngine.AudioClip and AudioSource, a sound device that writes what it plays to the log.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private bool m_Loop;
        [SerializeField] private float m_Volume = 1f;
        [NonSerialized] private bool m_IsPlaying;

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

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        // Stays true until Stop: clips have no length here.
        public bool isPlaying
        {
            get { return m_IsPlaying; }
        }

        public void Play()
        {
            if (m_Clip == null)
            {
                return;
            }
            Debug.Log("[Sound] " + m_Clip.name);
            m_IsPlaying = true;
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

        public void Stop()
        {
            m_IsPlaying = false;
        }
    }
}
