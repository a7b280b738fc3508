// Stand-in for the Unity engine: GameObject, the holder of components in a scene or a prefab.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal Transform _transform;
        internal bool _activeSelf = true;
        internal bool _isAsset;
        internal bool _dontDestroyOnLoad;
        internal bool _inScene;
        string _tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0;
            _transform = rect ? new RectTransform() : new Transform();
            _transform._gameObject = this;
            _components.Add(_transform);
            Host.Register(this);
            if (components != null)
                foreach (Type t in components)
                    if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any int is kept here; Unity accepts only layers 0 to 31 and logs an error for any other
        /// value.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted here, and null becomes Untagged; Unity throws for a tag that is
        /// not defined in the project's tag list.
        /// </summary>
        public string tag { get { return _tag; } set { _tag = value ?? "Untagged"; } }
        public bool activeSelf { get { return _activeSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (_isAsset || _destroyed) return false;
                for (Transform t = _transform; t != null; t = t._parent)
                    if (!t._gameObject._activeSelf) return false;
                return true;
            }
        }

        public bool CompareTag(string tag) { return _tag == tag; }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool before = activeInHierarchy;
            _activeSelf = value;
            bool after = activeInHierarchy;
            if (before != after) Host.ActivationChanged(this, after);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return _transform;
            if (componentType == typeof(RectTransform))
            {
                if (_transform is RectTransform) return _transform;
                RectTransform rt = new RectTransform();
                rt.TakeOver(_transform);
                _components[_components.IndexOf(_transform)] = rt;
                _transform = rt;
                return rt;
            }
            foreach (object a in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                RequireComponent r = (RequireComponent)a;
                foreach (Type req in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c._gameObject = this;
            _components.Add(c);
            Host.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in _components)
                if (!c._destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() { return Collect<T>(false, true, false); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = Collect<T>(true, includeInactive, true);
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>() { return Collect<T>(true, false, false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Collect<T>(true, includeInactive, false); }
        public T GetComponentInParent<T>()
        {
            for (Transform t = _transform; t != null; t = t._parent)
            {
                if (!t._gameObject.activeInHierarchy && !_isAsset) continue;
                object c = t._gameObject.GetComponent(typeof(T));
                if (c != null) return (T)c;
            }
            return default(T);
        }

        T[] Collect<T>(bool children, bool includeInactive, bool first, Type type = null)
        {
            type = type ?? typeof(T);
            List<T> list = new List<T>();
            Walk(this, type, children, includeInactive, first, list, true);
            return list.ToArray();
        }

        static void Walk<T>(GameObject go, Type type, bool children, bool includeInactive, bool first, List<T> list, bool self)
        {
            if (!self && !includeInactive && !go._activeSelf) return;
            if (self && !includeInactive && children && !go.activeInHierarchy && !go._isAsset) return;
            foreach (Component c in go._components)
            {
                if (!c._destroyed && type.IsInstanceOfType(c))
                {
                    list.Add((T)(object)c);
                    if (first) return;
                }
            }
            if (!children) return;
            foreach (Transform t in go._transform._children.ToArray())
            {
                Walk(t._gameObject, type, true, includeInactive, first, list, false);
                if (first && list.Count > 0) return;
            }
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in _components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null) continue;
                if (Host.Call(b, methodName, value, true)) received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            string[] path = name.Trim('/').Split('/');
            foreach (GameObject go in Host.LiveObjects())
            {
                if (!go.activeInHierarchy || go.name != path[path.Length - 1]) continue;
                Transform t = go._transform;
                bool ok = true;
                for (int i = path.Length - 2; i >= 0 && ok; i--)
                {
                    t = t._parent;
                    ok = t != null && t._gameObject.name == path[i];
                }
                if (ok && (!name.StartsWith("/") || t._parent == null)) return go;
            }
            return null;
        }
        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in Host.LiveObjects()) if (go.activeInHierarchy && go._tag == tag) list.Add(go);
            return list.ToArray();
        }
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
