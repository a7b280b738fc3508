// Stand-in for UnityEngine.Rigidbody: a body that moves by its velocity each physics step (no gravity, no collision response).
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        private Vector3 m_Velocity = Vector3.zero;
        private float m_Mass = 1f;
        private bool m_IsKinematic;
        private Vector3 m_CenterOfMass = Vector3.zero;
        private RigidbodyConstraints m_Constraints = RigidbodyConstraints.None;

        public Vector3 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }

        public float mass
        {
            get { return m_Mass; }
            set { m_Mass = value; }
        }

        /// <summary>A kinematic body is not moved by its velocity.</summary>
        public bool isKinematic
        {
            get { return m_IsKinematic; }
            set { m_IsKinematic = value; }
        }

        /// <summary>Kept only: the plain physics has no torque.</summary>
        public Vector3 centerOfMass
        {
            get { return m_CenterOfMass; }
            set { m_CenterOfMass = value; }
        }

        public RigidbodyConstraints constraints
        {
            get { return m_Constraints; }
            set { m_Constraints = value; }
        }

        public bool freezeRotation
        {
            get { return (m_Constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
            set
            {
                if (value)
                {
                    m_Constraints |= RigidbodyConstraints.FreezeRotation;
                }
                else
                {
                    m_Constraints &= ~RigidbodyConstraints.FreezeRotation;
                }
            }
        }

        /// <summary>The body's world position: its transform's.</summary>
        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        /// <summary>
        /// One physics step: the velocity loses its frozen axes (as the engine's solver does) and
        /// the transform moves by velocity * dt. Kinematic bodies stay.
        /// </summary>
        internal void Integrate(float dt)
        {
            if (m_IsKinematic)
            {
                return;
            }
            Vector3 v = m_Velocity;
            if ((m_Constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
            if ((m_Constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
            if ((m_Constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
            m_Velocity = v;
            if (v.x != 0f || v.y != 0f || v.z != 0f)
            {
                Transform t = transform;
                t.position = t.position + v * dt;
            }
        }
    }
}
