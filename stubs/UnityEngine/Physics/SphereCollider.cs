// Stand-in for UnityEngine.SphereCollider: a sphere (center, radius), tested as its world box.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        private Vector3 m_Center = Vector3.zero;
        private float m_Radius = 0.5f;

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

        /// <summary>
        /// Contacts test this box, so box corners count where Unity's true sphere would miss.
        /// </summary>
        internal override void GetWorldBox(out Vector3 min, out Vector3 max)
        {
            PhysicsGeometry.LocalSphereToWorld(transform, m_Center, m_Radius, out min, out max);
        }
    }
}
