// Stand-in for UnityEngine.Physics2D: 2D ray and point queries against the 2D colliders' world boxes in XY.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        /// <summary>
        /// Every hit along the ray, nearest first. As in Unity 2D, a collider holding the origin is hit
        /// at distance 0 with the normal against the ray.
        /// </summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            Vector3 dir;
            if (!PhysicsGeometry.Direction(new Vector3(direction.x, direction.y, 0f), out dir) || distance < 0f)
            {
                return hits.ToArray();
            }
            Vector3 o = new Vector3(origin.x, origin.y, 0f);
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!c.IsLive || !PhysicsGeometry.InMask(c.gameObject, layerMask))
                {
                    continue;
                }
                Vector2 min, max;
                c.GetWorldBox2D(out min, out max);
                float d;
                Vector3 n;
                bool inside;
                if (PhysicsGeometry.RayBox(o, dir, new Vector3(min.x, min.y, 0f), new Vector3(max.x, max.y, 0f), distance, out d, out n, out inside))
                {
                    Vector3 p = o + dir * d;
                    hits.Add(new RaycastHit2D(new Vector2(p.x, p.y), new Vector2(n.x, n.y), d, c));
                }
                else if (inside)
                {
                    hits.Add(new RaycastHit2D(origin, new Vector2(0f - dir.x, 0f - dir.y), 0f, c));
                }
            }
            List<float> keys = new List<float>(hits.Count);
            foreach (RaycastHit2D hit in hits)
            {
                keys.Add(hit.distance);
            }
            return PhysicsGeometry.StableSort(hits, keys);
        }

        /// <summary>The collider whose box holds the point; with several, the one of lowest z (as in Unity).</summary>
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            Collider2D[] all = OverlapPointAll(point, layerMask);
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>Every collider whose box holds the point, lowest z first.</summary>
        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            List<Collider2D> found = new List<Collider2D>();
            List<float> keys = new List<float>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!c.IsLive || !PhysicsGeometry.InMask(c.gameObject, layerMask))
                {
                    continue;
                }
                Vector2 min, max;
                c.GetWorldBox2D(out min, out max);
                if (point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y)
                {
                    found.Add(c);
                    keys.Add(c.transform.position.z);
                }
            }
            return PhysicsGeometry.StableSort(found, keys);
        }
    }
}
