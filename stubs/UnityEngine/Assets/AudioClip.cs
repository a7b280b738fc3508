// Stand-in for UnityEngine.AudioClip: a blank sound with no samples; nothing is played.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        private float m_Length;

        /// <summary>A blank clip: what Resources and the filling of serialized fields hand out.</summary>
        public AudioClip()
        {
        }

        /// <summary>The length in seconds: 0 for a blank clip.</summary>
        public float length
        {
            get { return m_Length; }
        }
    }
}
