// Stand-in for UnityEngine.CircleCollider2D: a circle (radius, offset), tested as its world box in XY.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Tested as its square world box, so its corners count as hits, unlike in Unity.
    /// </summary>
    public class CircleCollider2D : Collider2D
    {
        private float m_Radius = 0.5f;

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        internal override void GetWorldBox2D(out Vector2 min, out Vector2 max)
        {
            Vector3 c = transform.TransformPoint(new Vector3(offset.x, offset.y, 0f));
            Vector3 s = transform.lossyScale;
            float r = Math.Abs(m_Radius) * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            min = new Vector2(c.x - r, c.y - r);
            max = new Vector2(c.x + r, c.y + r);
        }
    }
}
