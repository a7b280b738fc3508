// Stand-in for the Unity engine: the base of every engine object (destroyed objects equal null).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        readonly int _instanceId = ++s_nextId;
        string _name = string.Empty;
        internal bool _destroyed;

        public string name
        {
            get { return this is Component c ? (c.gameObject != null ? c.gameObject.name : _name) : _name; }
            set { if (this is Component c && !ReferenceEquals(c._gameObject, null)) c._gameObject.name = value; else _name = value ?? string.Empty; }
        }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public override int GetHashCode() { return _instanceId; }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null && !(other is Object)) return false;
            return this == o;
        }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o._destroyed; }

        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Host.Destroy(obj, t); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // A child here marks its root with no warning. Unity logs a warning that
            // DontDestroyOnLoad only works for root GameObjects or components on them.
            if (go != null) go.transform.root.gameObject._dontDestroyOnLoad = true;
        }

        public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, false, Vector3.zero, Quaternion.identity); }
        public static Object Instantiate(Object original, Transform parent) { return Cloner.Instantiate(original, parent, false, Vector3.zero, Quaternion.identity); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, null, true, position, rotation); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Cloner.Instantiate(original, parent, true, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in Host.FindAll(type)) return o;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in Host.FindAll(typeof(T))) list.Add((T)o);
            return list.ToArray();
        }
    }
}
