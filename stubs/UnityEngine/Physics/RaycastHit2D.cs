// Stand-in for UnityEngine.RaycastHit2D: what a 2D ray hit; false when it hit nothing.
namespace UnityEngine
{
    /// <summary>
    /// Has no conversion to bool, unlike Unity's, where a hit is true when its collider is not
    /// null.
    /// </summary>
    public struct RaycastHit2D
    {
        private Vector2 m_Point;
        private Vector2 m_Normal;
        private float m_Distance;
        private Collider2D m_Collider;

        internal RaycastHit2D(Vector2 point, Vector2 normal, float distance, Collider2D collider)
        {
            m_Point = point;
            m_Normal = normal;
            m_Distance = distance;
            m_Collider = collider;
        }

        public Vector2 point { get { return m_Point; } set { m_Point = value; } }
        public Vector2 normal { get { return m_Normal; } set { m_Normal = value; } }
        public float distance { get { return m_Distance; } set { m_Distance = value; } }
        public Collider2D collider { get { return m_Collider; } }
    }
}
