// Stand-in for UnityEngine.ParticleSystem: keeps its emission rate and simulated time; no particles are made or drawn.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private MinMaxCurve m_RateOverTime = new MinMaxCurve(10f);
        private float m_Time;

        /// <summary>The emission settings; writes through to this particle system, as in Unity.</summary>
        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        /// <summary>Advances (or with restart, restarts) the simulation by t seconds, with the child systems if withChildren.</summary>
        public void Simulate(float t, bool withChildren = true, bool restart = true, bool fixedTimeStep = true)
        {
            m_Time = restart ? t : m_Time + t;
            if (!withChildren)
            {
                return;
            }
            foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>(true))
            {
                if (child != this)
                {
                    child.m_Time = restart ? t : child.m_Time + t;
                }
            }
        }

        public struct EmissionModule
        {
            private ParticleSystem m_ParticleSystem;

            internal EmissionModule(ParticleSystem particleSystem)
            {
                m_ParticleSystem = particleSystem;
            }

            /// <summary>Particles emitted per second.</summary>
            public MinMaxCurve rateOverTime
            {
                get { return m_ParticleSystem.m_RateOverTime; }
                set { m_ParticleSystem.m_RateOverTime = value; }
            }
        }

        /// <summary>A value that may vary; the stand-in keeps the constant form.</summary>
        public struct MinMaxCurve
        {
            private float m_Constant;

            public MinMaxCurve(float constant)
            {
                m_Constant = constant;
            }

            public float constant
            {
                get { return m_Constant; }
                set { m_Constant = value; }
            }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }
    }
}
