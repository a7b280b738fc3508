// Stand-in for UnityEngine.CapsuleCollider: a capsule (center, radius, height, direction), tested as its world box.
using System;

namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        private Vector3 m_Center = Vector3.zero;
        private float m_Radius = 0.5f;
        private float m_Height = 2f;
        private int m_Direction = 1;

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

        public float height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        /// <summary>The axis of the height: 0 = X, 1 = Y, 2 = Z.</summary>
        public int direction
        {
            get { return m_Direction; }
            set { m_Direction = value; }
        }

        /// <summary>
        /// Tested as its world box, so a ray past the capsule's rounded ends can hit here but miss
        /// in Unity.
        /// </summary>
        internal override void GetWorldBox(out Vector3 min, out Vector3 max)
        {
            float r = Math.Abs(m_Radius);
            Vector3 half = new Vector3(r, r, r);
            int axis = m_Direction < 0 || m_Direction > 2 ? 1 : m_Direction;
            half[axis] = Math.Max(Math.Abs(m_Height) * 0.5f, r);
            PhysicsGeometry.LocalBoxToWorld(transform, m_Center, half, out min, out max);
        }
    }
}
