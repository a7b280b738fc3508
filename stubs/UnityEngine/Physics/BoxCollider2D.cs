// Stand-in for UnityEngine.BoxCollider2D: a rectangle (size, offset) in the object's local XY plane.
namespace UnityEngine
{
    public class BoxCollider2D : Collider2D
    {
        private Vector2 m_Size = Vector2.one;

        public Vector2 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        internal override void GetWorldBox2D(out Vector2 min, out Vector2 max)
        {
            Box2D(offset, m_Size * 0.5f, out min, out max);
        }
    }
}
