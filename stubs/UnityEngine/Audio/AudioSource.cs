// Stand-in for UnityEngine.AudioSource: keeps its clip and settings and knows whether it is playing; makes no sound.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private AudioClip m_Clip;
        private float m_Volume = 1f;
        private float m_Pitch = 1f;
        private bool m_Loop;
        private bool m_PlayOnAwake = true;
        private bool m_IgnoreListenerVolume;
        private bool m_Playing;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        /// <summary>0..1, clamped as in Unity.</summary>
        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public float pitch
        {
            get { return m_Pitch; }
            set { m_Pitch = value; }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public bool playOnAwake
        {
            get { return m_PlayOnAwake; }
            set { m_PlayOnAwake = value; }
        }

        public bool ignoreListenerVolume
        {
            get { return m_IgnoreListenerVolume; }
            set { m_IgnoreListenerVolume = value; }
        }

        /// <summary>True from Play (with a clip) until Stop. Blank clips have no length, so they never end by themselves.</summary>
        public bool isPlaying
        {
            get { return m_Playing && m_Clip != null; }
        }

        public void Play()
        {
            m_Playing = m_Clip != null;
        }

        public void Stop()
        {
            m_Playing = false;
        }

        /// <summary>Plays clip over whatever is playing, without changing clip or isPlaying: the stand-in has nothing to do.</summary>
        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }
    }
}
