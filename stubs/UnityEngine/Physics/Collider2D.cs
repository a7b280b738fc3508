// Stand-in for UnityEngine.Collider2D: a 2D collider seen as its world box in the XY plane.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        private Vector2 m_Offset = Vector2.zero;

        public Vector2 offset
        {
            get { return m_Offset; }
            set { m_Offset = value; }
        }

        /// <summary>The world box in XY (zero depth, at the object's z); empty when disabled or inactive.</summary>
        public Bounds bounds
        {
            get
            {
                if (!IsLive)
                {
                    return new Bounds(Vector3.zero, Vector3.zero);
                }
                Vector2 min, max;
                GetWorldBox2D(out min, out max);
                float z = transform.position.z;
                Bounds b = new Bounds();
                b.SetMinMax(new Vector3(min.x, min.y, z), new Vector3(max.x, max.y, z));
                return b;
            }
        }

        internal bool IsLive
        {
            get { return this != null && enabled && gameObject.activeInHierarchy; }
        }

        /// <summary>The world XY box of the shape. A plain Collider2D is a unit square around its transform.</summary>
        internal virtual void GetWorldBox2D(out Vector2 min, out Vector2 max)
        {
            Box2D(m_Offset, new Vector2(0.5f, 0.5f), out min, out max);
        }

        /// <summary>The XY box of a local box (offset, half size) under the transform.</summary>
        internal void Box2D(Vector2 offset, Vector2 half, out Vector2 min, out Vector2 max)
        {
            Vector3 mn, mx;
            PhysicsGeometry.LocalBoxToWorld(transform, new Vector3(offset.x, offset.y, 0f), new Vector3(half.x, half.y, 0f), out mn, out mx);
            min = new Vector2(mn.x, mn.y);
            max = new Vector2(mx.x, mx.y);
        }
    }
}
