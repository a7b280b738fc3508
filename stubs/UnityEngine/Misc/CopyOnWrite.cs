// Stand-in helper for the engine's state holders: maps that are replaced, never changed in place, so a component or asset copied field by field (Instantiate) shares no changes with its original.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class CopyOnWrite
    {
        /// <summary>A new map holding the entries of map (which may be null) with key set to value.</summary>
        internal static Dictionary<TKey, TValue> Set<TKey, TValue>(Dictionary<TKey, TValue> map, TKey key, TValue value)
        {
            Dictionary<TKey, TValue> result = map == null ? new Dictionary<TKey, TValue>() : new Dictionary<TKey, TValue>(map);
            result[key] = value;
            return result;
        }

        /// <summary>The value stored under key, or fallback when the map is null or lacks the key.</summary>
        internal static TValue Get<TKey, TValue>(Dictionary<TKey, TValue> map, TKey key, TValue fallback)
        {
            TValue value;
            if (map != null && map.TryGetValue(key, out value))
            {
                return value;
            }
            return fallback;
        }
    }
}
