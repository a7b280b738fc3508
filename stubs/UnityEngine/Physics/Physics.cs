// Stand-in for UnityEngine.Physics: ray, sphere-cast and overlap queries against the colliders' world boxes.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Nearest(origin, direction, 0f, maxDistance, layerMask, out hitInfo);
        }

        /// <summary>
        /// Hits come back sorted nearest first, whereas Unity leaves the order of RaycastAll and
        /// SphereCastAll results undefined.
        /// </summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return All(origin, direction, 0f, maxDistance, layerMask);
        }

        /// <summary>
        /// The sphere is swept against each collider's world box grown by radius on every side, so
        /// near a box's edges and corners it can hit where Unity's rounded sweep would pass by.
        /// </summary>
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Nearest(ray.origin, ray.direction, radius, maxDistance, layerMask, out hitInfo);
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return All(origin, direction, radius, maxDistance, layerMask);
        }

        /// <summary>The colliders whose world box the sphere touches.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            List<Collider> found = new List<Collider>();
            float r2 = radius * radius;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.IsLive || !PhysicsGeometry.InMask(c.gameObject, layerMask))
                {
                    continue;
                }
                Vector3 min, max;
                c.GetWorldBox(out min, out max);
                if ((PhysicsGeometry.Clamp(position, min, max) - position).sqrMagnitude <= r2)
                {
                    found.Add(c);
                }
            }
            return found.ToArray();
        }

        // A ray (radius 0) or sphere cast against every live collider in the mask. As in Unity, a
        // collider the ray or sphere starts inside is not hit.
        private static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Vector3 dir;
            if (!PhysicsGeometry.Direction(direction, out dir) || maxDistance < 0f)
            {
                return hits;
            }
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.IsLive || !PhysicsGeometry.InMask(c.gameObject, layerMask))
                {
                    continue;
                }
                RaycastHit hit;
                if (c.RaycastBox(origin, dir, maxDistance, radius, out hit))
                {
                    hits.Add(hit);
                }
            }
            return hits;
        }

        private static bool Nearest(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (RaycastHit hit in Cast(origin, direction, radius, maxDistance, layerMask))
            {
                if (!found || hit.distance < hitInfo.distance)
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }

        // All hits, nearest first.
        private static RaycastHit[] All(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = Cast(origin, direction, radius, maxDistance, layerMask);
            List<float> keys = new List<float>(hits.Count);
            foreach (RaycastHit hit in hits)
            {
                keys.Add(hit.distance);
            }
            return PhysicsGeometry.StableSort(hits, keys);
        }
    }
}
