// Stand-in helper for the engine's plain physics: world boxes of collider shapes and ray/box tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class PhysicsGeometry
    {
        private const float Epsilon = 1e-8f;

        /// <summary>The world AABB of a local box (center, half size) under the transform's position, rotation and lossyScale.</summary>
        internal static void LocalBoxToWorld(Transform t, Vector3 center, Vector3 half, out Vector3 min, out Vector3 max)
        {
            Vector3 c = t.TransformPoint(center);
            Vector3 s = t.lossyScale;
            Quaternion r = t.rotation;
            Vector3 ax = r * new Vector3(half.x * Math.Abs(s.x), 0f, 0f);
            Vector3 ay = r * new Vector3(0f, half.y * Math.Abs(s.y), 0f);
            Vector3 az = r * new Vector3(0f, 0f, half.z * Math.Abs(s.z));
            Vector3 e = new Vector3(
                Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            min = c - e;
            max = c + e;
        }

        /// <summary>The world AABB of a local sphere: its centre under the transform, its radius times the largest scale.</summary>
        internal static void LocalSphereToWorld(Transform t, Vector3 center, float radius, out Vector3 min, out Vector3 max)
        {
            Vector3 c = t.TransformPoint(center);
            Vector3 s = t.lossyScale;
            float r = Math.Abs(radius) * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            Vector3 e = new Vector3(r, r, r);
            min = c - e;
            max = c + e;
        }

        internal static bool Overlaps(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax)
        {
            return aMin.x <= bMax.x && aMax.x >= bMin.x
                && aMin.y <= bMax.y && aMax.y >= bMin.y
                && aMin.z <= bMax.z && aMax.z >= bMin.z;
        }

        internal static Vector3 Clamp(Vector3 p, Vector3 min, Vector3 max)
        {
            return new Vector3(
                Math.Min(Math.Max(p.x, min.x), max.x),
                Math.Min(Math.Max(p.y, min.y), max.y),
                Math.Min(Math.Max(p.z, min.z), max.z));
        }

        /// <summary>
        /// Slab test of a ray (unit direction) against a box. Returns the entry distance and the
        /// normal of the entered face. A ray that starts inside the box does not hit it (as in Unity);
        /// with startInside set it reports that case through the out flag and returns false.
        /// </summary>
        internal static bool RayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, float maxDistance,
            out float distance, out Vector3 normal, out bool startInside)
        {
            distance = 0f;
            normal = Vector3.zero;
            startInside = false;
            float tEnter = float.NegativeInfinity;
            float tExit = float.PositiveInfinity;
            int enterAxis = -1;
            float enterSign = 0f;
            for (int i = 0; i < 3; i++)
            {
                float oi = o[i], di = d[i], lo = min[i], hi = max[i];
                if (Math.Abs(di) < Epsilon)
                {
                    if (oi < lo || oi > hi)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo - oi) / di;
                float t2 = (hi - oi) / di;
                float sign = -1f;
                if (t1 > t2)
                {
                    float tmp = t1; t1 = t2; t2 = tmp;
                    sign = 1f;
                }
                if (t1 > tEnter)
                {
                    tEnter = t1;
                    enterAxis = i;
                    enterSign = sign;
                }
                if (t2 < tExit)
                {
                    tExit = t2;
                }
                if (tEnter > tExit)
                {
                    return false;
                }
            }
            if (tExit < 0f)
            {
                return false;
            }
            if (tEnter < 0f || enterAxis < 0)
            {
                startInside = true;
                return false;
            }
            if (tEnter > maxDistance)
            {
                return false;
            }
            distance = tEnter;
            Vector3 n = Vector3.zero;
            n[enterAxis] = enterSign;
            normal = n;
            return true;
        }

        /// <summary>A unit direction, or false for a zero vector.</summary>
        internal static bool Direction(Vector3 direction, out Vector3 unit)
        {
            float m = direction.magnitude;
            if (m < 1e-6f || float.IsNaN(m))
            {
                unit = Vector3.zero;
                return false;
            }
            unit = direction / m;
            return true;
        }

        /// <summary>The items in ascending key order; equal keys keep their order.</summary>
        internal static T[] StableSort<T>(List<T> items, List<float> keys)
        {
            int[] order = new int[items.Count];
            for (int i = 0; i < order.Length; i++)
            {
                order[i] = i;
            }
            Array.Sort(order, (a, b) =>
            {
                int c = keys[a].CompareTo(keys[b]);
                return c != 0 ? c : a.CompareTo(b);
            });
            T[] result = new T[order.Length];
            for (int i = 0; i < order.Length; i++)
            {
                result[i] = items[order[i]];
            }
            return result;
        }

        internal static bool InMask(GameObject go, int layerMask)
        {
            return (layerMask & (1 << go.layer)) != 0;
        }
    }
}
