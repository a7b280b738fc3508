// Stand-in for the Unity engine's serialization: Instantiate clones a GameObject tree with its components
// (serialized fields copied, references inside the tree pointed at the clones), and FillBlanks gives the
// serialized references a builder leaves null a blank object, as a prefab with blank art holds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Assembly s_engine = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, Transform parent, bool hasPose, Vector3 pos, Quaternion rot, bool worldStays = false)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (source == null)
            {
                Object copy = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
                CopyFields(original, copy, map, true);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Host.Suspend();
            GameObject root;
            try
            {
                root = CloneTree(source, null, map);
                foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, c.GetType().Assembly == s_engine);
                root.name = source.name + "(Clone)";
                if (parent != null) root.transform.SetParent(parent, worldStays);
                if (hasPose)
                {
                    root.transform.position = pos;
                    root.transform.rotation = rot;
                }
            }
            finally { Host.Resume(); }
            return original is Component oc ? (Object)map[oc] : root;
        }

        static GameObject CloneTree(GameObject src, GameObject parent, Dictionary<object, object> map)
        {
            GameObject g = src.transform is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            g.tag = src.tag;
            g.layer = src.layer;
            g._activeSelf = src._activeSelf;
            map[src] = g;
            Transform st = src.transform, gt = g.transform;
            map[st] = gt;
            gt._localPosition = st._localPosition;
            gt._localRotation = st._localRotation;
            gt._localScale = st._localScale;
            if (st is RectTransform sr && gt is RectTransform gr)
            {
                gr._sizeDelta = sr._sizeDelta;
            }
            if (parent != null)
            {
                gt._parent = parent.transform;
                parent.transform._children.Add(gt);
            }
            foreach (Component c in src._components)
            {
                if (c is Transform || c._destroyed) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc._gameObject = g;
                g._components.Add(cc);
                map[c] = cc;
                Host.ComponentAdded(cc);
            }
            foreach (Transform child in st._children) CloneTree(child._gameObject, g, map);
            return g;
        }

        static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] found;
            if (s_fields.TryGetValue(type, out found)) return found;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                if (t == typeof(Behaviour)) { list.Add(typeof(Behaviour).GetField("_enabled", BindingFlags.Instance | BindingFlags.NonPublic)); continue; }
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral) list.Add(f);
            }
            return s_fields[type] = list.ToArray();
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsNotSerialized) return false;
            if (f.DeclaringType == typeof(Behaviour)) return true;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, bool all)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                if (!all && !IsSerialized(f)) continue;
                if (!all && !Serializable(f.FieldType)) continue;
                f.SetValue(dst, Copy(f.GetValue(src), map, 0));
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.Assembly == s_engine) return !typeof(Delegate).IsAssignableFrom(t);
            return !t.IsInterface && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object Copy(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (v is Object o)
            {
                object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            // Unity does not serialize plain delegates, but here they are kept, and each part
            // whose target is an object of the cloned tree is pointed at that object's clone.
            if (v is Delegate d) return Remap(d, map);
            // Past twelve levels of nesting, the value is shared with the original instead of
            // being copied by value.
            if (depth > 12) return v;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(List<>) || t.GetGenericTypeDefinition() == typeof(HashSet<>)))
            {
                object copy = Activator.CreateInstance(t);
                MethodInfo add = t.GetMethod("Add");
                foreach (object e in (IEnumerable)v) add.Invoke(copy, new[] { Copy(e, map, depth + 1) });
                return copy;
            }
            if (v is IDictionary dict && t.IsGenericType)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in dict) copy[e.Key] = Copy(e.Value, map, depth + 1);
                return copy;
            }
            bool engine = t.Assembly == s_engine;
            // Every field of a nested struct or class is copied here, including private,
            // Dictionary and delegate fields, where Unity copies only the fields it serializes. A
            // nested struct is copied this way even without a [Serializable] mark.
            if (t.IsValueType)
            {
                if (engine) return v;
                object box = RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, box, map, true);
                return box;
            }
            if (engine || t.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, copy, map, true);
                return copy;
            }
            return v;
        }

        static Delegate Remap(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (Delegate one in d.GetInvocationList())
            {
                object target;
                Delegate part = one;
                if (one.Target is Object && map.TryGetValue(one.Target, out target))
                    part = Delegate.CreateDelegate(one.GetType(), target, one.Method);
                result = Delegate.Combine(result, part);
            }
            return result;
        }

        // ---- blanks ------------------------------------------------------------------------

        internal static void FillBlanks(GameObject root)
        {
            foreach (Component c in root.GetComponentsInChildren<Component>(true))
            {
                if (c.GetType().Assembly == s_engine) continue;
                Fill(c, c.gameObject, 0);
            }
        }

        static void Fill(object owner, GameObject go, int depth)
        {
            if (depth > 3) return;
            foreach (FieldInfo f in Fields(owner.GetType()))
            {
                if (!IsSerialized(f) || f.DeclaringType == typeof(Behaviour) || !Serializable(f.FieldType)) continue;
                object v = f.GetValue(owner);
                object filled = Blank(f.FieldType, f.Name, v, go, depth);
                if (!ReferenceEquals(filled, v)) f.SetValue(owner, filled);
            }
        }

        static object Blank(Type t, string name, object v, GameObject go, int depth)
        {
            if (t == typeof(string)) return v ?? string.Empty;
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (v is Object o && !ReferenceEquals(o, null)) return v;
                if (t.Assembly != s_engine || t.IsAbstract) return v;
                // Unity leaves an unassigned reference null. Here a GameObject field gets a new
                // child object named after the field, and a component field gets such a child
                // carrying that component.
                if (t == typeof(GameObject)) return Child(go, name, null);
                if (typeof(Component).IsAssignableFrom(t))
                {
                    GameObject child = Child(go, name, t);
                    return t == typeof(Transform) || t == typeof(RectTransform) ? (object)child.transform : child.GetComponent(t);
                }
                // Any other engine asset, such as a texture or a clip, becomes a blank instance
                // built with its parameterless constructor and named after the field. A blank
                // Texture2D, for example, is 0x0.
                Object asset = (Object)Activator.CreateInstance(t, true);
                asset.name = name;
                return asset;
            }
            if (t.IsArray)
            {
                if (v == null) return Array.CreateInstance(t.GetElementType(), 0);
                Array a = (Array)v;
                Type e = t.GetElementType();
                if (e.Assembly != s_engine && !e.IsPrimitive && !e.IsEnum && e != typeof(string) && !typeof(Object).IsAssignableFrom(e))
                    for (int i = 0; i < a.Length; i++) a.SetValue(Blank(e, name, a.GetValue(i), go, depth + 1), i);
                return v;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return v ?? Activator.CreateInstance(t);
            if (t.Assembly == s_engine || t.IsPrimitive || t.IsEnum) return v ?? (t.IsAbstract || t.IsInterface ? v : Activator.CreateInstance(t, true));
            if (t.IsValueType)
            {
                Fill(v, go, depth + 1);
                return v;
            }
            if (v == null) v = Activator.CreateInstance(t, true);
            Fill(v, go, depth + 1);
            return v;
        }

        static GameObject Child(GameObject parent, string name, Type component)
        {
            bool rect = component == typeof(RectTransform) || parent.transform is RectTransform;
            GameObject child = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            if (component != null && component != typeof(Transform) && component != typeof(RectTransform)) child.AddComponent(component);
            return child;
        }
    }
}
