// Stand-in for UnityEngine.AnimationCurve: keys sorted by time, evaluated by Hermite interpolation, clamped outside the keys.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
        private List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve()
        {
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        /// <summary>A copy of the keys; setting replaces them (sorted by time).</summary>
        public Keyframe[] keys
        {
            get { return m_Keys.ToArray(); }
            set
            {
                m_Keys = new List<Keyframe>(value ?? new Keyframe[0]);
                SortKeys();
            }
        }

        public int length { get { return m_Keys.Count; } }

        private void SortKeys()
        {
            // Stable sort by time.
            for (int i = 1; i < m_Keys.Count; i++)
            {
                Keyframe k = m_Keys[i];
                int j = i - 1;
                while (j >= 0 && m_Keys[j].time > k.time)
                {
                    m_Keys[j + 1] = m_Keys[j];
                    j--;
                }
                m_Keys[j + 1] = k;
            }
        }

        /// <summary>The curve's value at time: the first/last key's value outside them, Hermite between keys.</summary>
        public float Evaluate(float time)
        {
            int count = m_Keys.Count;
            if (count == 0)
                return 0f;
            Keyframe first = m_Keys[0];
            // This stub always clamps outside the keys; Unity's AnimationCurve follows preWrapMode
            // and postWrapMode, which also clamp by default.
            if (count == 1 || time <= first.time)
                return first.value;
            Keyframe last = m_Keys[count - 1];
            if (time >= last.time)
                return last.value;

            int i = 1;
            while (i < count - 1 && m_Keys[i].time < time)
                i++;
            Keyframe k0 = m_Keys[i - 1];
            Keyframe k1 = m_Keys[i];
            float dt = k1.time - k0.time;
            if (dt <= 0f)
                return k1.value;
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
                return k0.value;

            float t = (time - k0.time) / dt;
            float t2 = t * t;
            float t3 = t2 * t;
            float m0 = k0.outTangent * dt;
            float m1 = k1.inTangent * dt;
            float h00 = 2f * t3 - 3f * t2 + 1f;
            float h10 = t3 - 2f * t2 + t;
            float h01 = -2f * t3 + 3f * t2;
            float h11 = t3 - t2;
            return h00 * k0.value + h10 * m0 + h01 * k1.value + h11 * m1;
        }
    }
}
