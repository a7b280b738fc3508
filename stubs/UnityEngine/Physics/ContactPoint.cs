// Stand-in for UnityEngine.ContactPoint: one contact of a Collision (point, and normal pointing toward the receiver).
namespace UnityEngine
{
    public struct ContactPoint
    {
        private Vector3 m_Point;
        private Vector3 m_Normal;

        internal ContactPoint(Vector3 point, Vector3 normal)
        {
            m_Point = point;
            m_Normal = normal;
        }

        public Vector3 normal { get { return m_Normal; } }
    }
}
