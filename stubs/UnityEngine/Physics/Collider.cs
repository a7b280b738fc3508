// Stand-in for UnityEngine.Collider: a collider shape seen as its world-space box (AABB).
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        private bool m_Enabled = true;
        private bool m_IsTrigger;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        /// <summary>The Rigidbody on this object or the nearest parent, or null.</summary>
        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        /// <summary>The world AABB of the shape; empty when the collider is disabled or its object inactive.</summary>
        public Bounds bounds
        {
            get
            {
                if (!IsLive)
                {
                    return new Bounds(Vector3.zero, Vector3.zero);
                }
                Vector3 min, max;
                GetWorldBox(out min, out max);
                Bounds b = new Bounds();
                b.SetMinMax(min, max);
                return b;
            }
        }

        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            Bounds b = bounds;
            return PhysicsGeometry.Clamp(position, b.min, b.max);
        }

        /// <summary>A ray against this collider's box only (no layers). A ray starting inside misses.</summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 dir;
            if (!IsLive || !PhysicsGeometry.Direction(ray.direction, out dir))
            {
                return false;
            }
            return RaycastBox(ray.origin, dir, maxDistance, 0f, out hitInfo);
        }

        /// <summary>Enabled, not destroyed, and on an active object.</summary>
        internal bool IsLive
        {
            get { return this != null && m_Enabled && gameObject.activeInHierarchy; }
        }

        /// <summary>The world AABB of the shape. A plain Collider is a unit box around its transform.</summary>
        internal virtual void GetWorldBox(out Vector3 min, out Vector3 max)
        {
            PhysicsGeometry.LocalBoxToWorld(transform, Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f), out min, out max);
        }

        /// <summary>
        /// A ray (unit direction) against the box grown by radius: a sphere cast when radius &gt; 0.
        /// The hit point is moved back onto the box by the radius along the normal.
        /// </summary>
        internal bool RaycastBox(Vector3 origin, Vector3 dir, float maxDistance, float radius, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            Vector3 min, max;
            GetWorldBox(out min, out max);
            if (radius > 0f)
            {
                Vector3 grow = new Vector3(radius, radius, radius);
                min -= grow;
                max += grow;
            }
            float distance;
            Vector3 normal;
            bool inside;
            if (!PhysicsGeometry.RayBox(origin, dir, min, max, maxDistance, out distance, out normal, out inside))
            {
                return false;
            }
            Vector3 point = origin + dir * distance - normal * radius;
            hitInfo = new RaycastHit(point, normal, distance, this);
            return true;
        }
    }
}
