// Stand-in for UnityEngine.AnimatorStateInfo: the length and progress of an Animator's current state.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private float m_Length;
        private float m_NormalizedTime;

        internal AnimatorStateInfo(float length, float normalizedTime)
        {
            m_Length = length;
            m_NormalizedTime = normalizedTime;
        }

        /// <summary>The state's length in seconds.</summary>
        public float length
        {
            get { return m_Length; }
        }

        /// <summary>Plays of the state so far: 0 at its start, 1 at its end, above 1 once it loops.</summary>
        public float normalizedTime
        {
            get { return m_NormalizedTime; }
        }
    }
}
