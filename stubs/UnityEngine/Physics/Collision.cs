// Stand-in for UnityEngine.Collision: what OnCollisionEnter/Exit receive, describing the other collider.
namespace UnityEngine
{
    public class Collision
    {
        private readonly Collider m_Collider;
        private readonly Rigidbody m_Rigidbody;
        private readonly ContactPoint[] m_Contacts;

        internal Collision(Collider other, Rigidbody otherBody, ContactPoint[] contacts)
        {
            m_Collider = other;
            m_Rigidbody = otherBody;
            m_Contacts = contacts ?? new ContactPoint[0];
        }

        /// <summary>As in Unity: the other Rigidbody's object if it has one, else the other collider's.</summary>
        public GameObject gameObject
        {
            get { return m_Rigidbody != null ? m_Rigidbody.gameObject : (m_Collider != null ? m_Collider.gameObject : null); }
        }

        public ContactPoint[] contacts { get { return m_Contacts; } }
    }
}
