// Stand-in for the engine's physics step: moves Rigidbodies by their velocity and sends collision and trigger messages.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// The host calls Step once per fixed step, after the FixedUpdate messages. Colliders are
    /// their world boxes; two that start or stop overlapping (at least one with a Rigidbody) get
    /// OnTriggerEnter/Exit (if either is a trigger) or OnCollisionEnter/Exit (if a body is not
    /// kinematic), on the collider's object and on its Rigidbody's object when that is another.
    /// </summary>
    internal static class PhysicsWorld
    {
        private struct Entry
        {
            public Collider collider;
            public Rigidbody body;
            public Vector3 min;
            public Vector3 max;
            public int index;
        }

        /// <summary>An unordered pair of colliders, compared by reference.</summary>
        private struct PairKey : IEquatable<PairKey>
        {
            public readonly Collider a;
            public readonly Collider b;

            public PairKey(Collider a, Collider b)
            {
                this.a = a;
                this.b = b;
            }

            public bool Equals(PairKey other)
            {
                return (ReferenceEquals(a, other.a) && ReferenceEquals(b, other.b))
                    || (ReferenceEquals(a, other.b) && ReferenceEquals(b, other.a));
            }

            public override int GetHashCode()
            {
                return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
            }
        }

        private struct Message
        {
            public Collider self;
            public string name;
            public object arg;
        }

        // The pairs that overlapped after the last step; the value tells a trigger pair.
        private static Dictionary<PairKey, bool> s_Pairs = new Dictionary<PairKey, bool>();

        internal static void Step(float dt)
        {
            // A wheel's motor torque pushes its body forward by torque / radius, without tyre grip.
            foreach (WheelCollider wheel in Object.FindObjectsOfType<WheelCollider>())
            {
                Rigidbody driven = wheel.attachedRigidbody;
                if (wheel.IsLive && driven != null && !driven.isKinematic && wheel.motorTorque != 0f && wheel.radius > 0f && driven.mass > 0f)
                    driven.velocity = driven.velocity + wheel.transform.forward * (wheel.motorTorque / wheel.radius / driven.mass * dt);
            }
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (body != null)
                {
                    body.Integrate(dt);
                }
            }

            List<Entry> entries = new List<Entry>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (c is WheelCollider || !c.IsLive)
                {
                    continue;
                }
                Entry e = new Entry();
                e.collider = c;
                e.body = c.attachedRigidbody;
                c.GetWorldBox(out e.min, out e.max);
                e.index = entries.Count;
                entries.Add(e);
            }
            entries.Sort((p, q) =>
            {
                int r = p.min.x.CompareTo(q.min.x);
                return r != 0 ? r : p.index.CompareTo(q.index);
            });

            Dictionary<PairKey, bool> current = new Dictionary<PairKey, bool>();
            List<Message> messages = new List<Message>();

            // Sort and sweep on x, then the full box test.
            for (int i = 0; i < entries.Count; i++)
            {
                Entry a = entries[i];
                for (int j = i + 1; j < entries.Count; j++)
                {
                    Entry b = entries[j];
                    if (b.min.x > a.max.x)
                    {
                        break;
                    }
                    if (!PhysicsGeometry.Overlaps(a.min, a.max, b.min, b.max))
                    {
                        continue;
                    }
                    bool trigger;
                    if (!Reports(a, b, out trigger))
                    {
                        continue;
                    }
                    PairKey key = new PairKey(a.collider, b.collider);
                    current[key] = trigger;
                    bool wasTrigger;
                    if (s_Pairs.TryGetValue(key, out wasTrigger) && wasTrigger == trigger)
                    {
                        continue;
                    }
                    if (trigger)
                    {
                        Add(messages, a.collider, "OnTriggerEnter", b.collider);
                        Add(messages, b.collider, "OnTriggerEnter", a.collider);
                    }
                    else
                    {
                        Vector3 point, normal;
                        Contact(a, b, out point, out normal);
                        Add(messages, a.collider, "OnCollisionEnter", new Collision(b.collider, b.body,
                            new ContactPoint[] { new ContactPoint(point, normal) }));
                        Add(messages, b.collider, "OnCollisionEnter", new Collision(a.collider, a.body,
                            new ContactPoint[] { new ContactPoint(point, Vector3.zero - normal) }));
                    }
                }
            }

            // Pairs that stopped overlapping. A pair with a destroyed, disabled or inactive collider is
            // dropped without a message, as the engine does.
            foreach (KeyValuePair<PairKey, bool> old in s_Pairs)
            {
                bool now;
                if (current.TryGetValue(old.Key, out now) && now == old.Value)
                {
                    continue;
                }
                Collider a = old.Key.a;
                Collider b = old.Key.b;
                if (!a.IsLive || !b.IsLive)
                {
                    continue;
                }
                if (old.Value)
                {
                    Add(messages, a, "OnTriggerExit", b);
                    Add(messages, b, "OnTriggerExit", a);
                }
                else
                {
                    Add(messages, a, "OnCollisionExit", new Collision(b, b.attachedRigidbody, new ContactPoint[0]));
                    Add(messages, b, "OnCollisionExit", new Collision(a, a.attachedRigidbody, new ContactPoint[0]));
                }
            }

            s_Pairs = current;

            foreach (Message m in messages)
            {
                Send(m.self, m.name, m.arg);
            }
        }

        // Whether the engine reports this pair: not two colliders of one body, at least one body,
        // and for a collision (no trigger) at least one body that is not kinematic.
        private static bool Reports(Entry a, Entry b, out bool trigger)
        {
            trigger = a.collider.isTrigger || b.collider.isTrigger;
            bool hasA = a.body != null;
            bool hasB = b.body != null;
            if (!hasA && !hasB)
            {
                return false;
            }
            if (hasA && hasB && ReferenceEquals(a.body, b.body))
            {
                return false;
            }
            if (trigger)
            {
                return true;
            }
            return (hasA && !a.body.isKinematic) || (hasB && !b.body.isKinematic);
        }

        // The contact for a: the middle of the two boxes' overlap, and the normal along the axis of
        // least penetration, pointing from b toward a.
        private static void Contact(Entry a, Entry b, out Vector3 point, out Vector3 normal)
        {
            Vector3 lo = new Vector3(Math.Max(a.min.x, b.min.x), Math.Max(a.min.y, b.min.y), Math.Max(a.min.z, b.min.z));
            Vector3 hi = new Vector3(Math.Min(a.max.x, b.max.x), Math.Min(a.max.y, b.max.y), Math.Min(a.max.z, b.max.z));
            point = (lo + hi) * 0.5f;
            int axis = 0;
            float best = float.PositiveInfinity;
            float sign = 1f;
            for (int i = 0; i < 3; i++)
            {
                float above = b.max[i] - a.min[i];
                float below = a.max[i] - b.min[i];
                float pen = Math.Min(above, below);
                if (pen < best)
                {
                    best = pen;
                    axis = i;
                    sign = above <= below ? 1f : -1f;
                }
            }
            Vector3 n = Vector3.zero;
            n[axis] = sign;
            normal = n;
        }

        private static void Add(List<Message> messages, Collider self, string name, object arg)
        {
            Message m = new Message();
            m.self = self;
            m.name = name;
            m.arg = arg;
            messages.Add(m);
        }

        // To the collider's object, and to its Rigidbody's object when that is another one.
        private static void Send(Collider self, string name, object arg)
        {
            if (self == null)
            {
                return;
            }
            GameObject go = self.gameObject;
            Rigidbody body = self.attachedRigidbody;
            if (go != null)
            {
                go.SendMessage(name, arg, SendMessageOptions.DontRequireReceiver);
            }
            if (body != null && body.gameObject != null && body.gameObject != go)
            {
                body.gameObject.SendMessage(name, arg, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
