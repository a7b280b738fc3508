// Stand-in for UnityEngine.WheelCollider: holds the wheel settings; tested by queries as a sphere's box, never in contact messages.
namespace UnityEngine
{
    public class WheelCollider : Collider
    {
        private Vector3 m_Center = Vector3.zero;
        private float m_Radius = 0.5f;
        private float m_SuspensionDistance = 0.3f;
        private float m_MotorTorque;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        public float suspensionDistance
        {
            get { return m_SuspensionDistance; }
            set { m_SuspensionDistance = value; }
        }

        /// <summary>Kept only: the plain physics drives no wheels.</summary>
        public float motorTorque
        {
            get { return m_MotorTorque; }
            set { m_MotorTorque = value; }
        }

        internal override void GetWorldBox(out Vector3 min, out Vector3 max)
        {
            PhysicsGeometry.LocalSphereToWorld(transform, m_Center, m_Radius, out min, out max);
        }
    }
}
