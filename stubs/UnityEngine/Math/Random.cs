// Stand-in for UnityEngine.Random: a xorshift128 generator; InitState(seed) gives the same sequence every time.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static readonly object s_lock = new object();
        private static uint s_x, s_y, s_z, s_w;

        static Random()
        {
            // Until the game calls InitState, seed from the clock, as Unity does at start-up.
            Seed((int)(DateTime.UtcNow.Ticks ^ (DateTime.UtcNow.Ticks >> 32)));
        }

        /// <summary>Restarts the sequence from seed: the same seed gives the same numbers afterwards.</summary>
        public static void InitState(int seed)
        {
            lock (s_lock)
            {
                Seed(seed);
            }
        }

        private static void Seed(int seed)
        {
            s_x = (uint)seed;
            s_y = s_x * 1812433253u + 1u;
            s_z = s_y * 1812433253u + 1u;
            s_w = s_z * 1812433253u + 1u;
        }

        private static uint NextUInt()
        {
            lock (s_lock)
            {
                uint t = s_x ^ (s_x << 11);
                s_x = s_y;
                s_y = s_z;
                s_z = s_w;
                s_w = s_w ^ (s_w >> 19) ^ t ^ (t >> 8);
                return s_w;
            }
        }

        /// <summary>A random float in 0..1, both ends included.</summary>
        public static float value
        {
            get { return (NextUInt() & 0x7FFFFFu) / 8388607f; }
        }

        /// <summary>A float in min..max, both ends included.</summary>
        public static float Range(float min, float max)
        {
            float t = value;
            return min + (max - min) * t;
        }

        /// <summary>An int in min..max-1 (max excluded); min when they are equal; (max, min] when min &gt; max.</summary>
        public static int Range(int min, int max)
        {
            if (min < max)
                return (int)(min + (long)(NextUInt() % (uint)((long)max - min)));
            if (min > max)
                return (int)(min - (long)(NextUInt() % (uint)((long)min - max)));
            return min;
        }
    }
}
