// Stand-in for UnityEngine.BoxCollider: a box (center, size) in the object's local space.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        private Vector3 m_Center = Vector3.zero;
        private Vector3 m_Size = Vector3.one;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        internal override void GetWorldBox(out Vector3 min, out Vector3 max)
        {
            PhysicsGeometry.LocalBoxToWorld(transform, m_Center, m_Size * 0.5f, out min, out max);
        }
    }
}
