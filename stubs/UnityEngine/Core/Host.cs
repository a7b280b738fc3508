// Stand-in for the Unity engine's player loop: scenes, prefabs, messages, coroutines, Invoke, Destroy.
// The start program and the tests drive it (Boot, Frame, Run); it is not a Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Length of one frame in unscaled seconds.</summary>
        public const float FrameLength = 0.02f;

        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly List<GameObject> s_pendingActivation = new List<GameObject>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        static readonly List<Object> s_pendingDestroy = new List<Object>();
        static readonly List<KeyValuePair<float, Object>> s_delayedDestroy = new List<KeyValuePair<float, Object>>();
        static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> s_prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();
        static readonly List<KeyValuePair<string, AsyncOperation>> s_loads = new List<KeyValuePair<string, AsyncOperation>>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
        static int s_suspend;
        static int s_prefabDepth;
        static float s_fixedAccumulator;
        static bool s_focusPending;

        /// <summary>Every log line as it comes (type, text).</summary>
        public static event Action<LogType, string> LogReceived;
        /// <summary>Exceptions thrown by the game's code inside engine messages, logged and kept.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static bool QuitRequested { get; internal set; }
        public static string ActiveScene { get; private set; } = string.Empty;

        // ---- set-up -------------------------------------------------------------------------

        public static void RegisterScene(string name, Action build) { s_scenes[name] = build; }
        public static void RegisterPrefab(string path, Func<GameObject> build) { s_prefabBuilders[path] = build; s_prefabs.Remove(path); }

        /// <summary>Clears the whole engine state: objects, scenes, prefabs, time and input.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_objects.ToArray()) if (!go._destroyed && go.transform._parent == null) DestroyNow(go);
            s_objects.Clear(); s_behaviours.Clear(); s_pendingActivation.Clear(); s_coroutines.Clear(); s_invokes.Clear();
            s_pendingDestroy.Clear(); s_delayedDestroy.Clear(); s_scenes.Clear(); s_prefabBuilders.Clear(); s_prefabs.Clear(); s_loads.Clear();
            s_suspend = 0; s_prefabDepth = 0; s_fixedAccumulator = 0f;
            Exceptions.Clear(); QuitRequested = false; ActiveScene = string.Empty;
            Time.ResetClock(); Input.ResetState(); PlayerPrefs.Reload(); AndroidDevice.Reset();
            s_focusPending = false;
        }

        /// <summary>Loads the first scene, as the player does when the app opens.</summary>
        public static void Boot(string firstScene)
        {
            LoadNow(firstScene);
            s_focusPending = true;
        }

        /// <summary>Runs the game for the given seconds of frames.</summary>
        public static void Run(float seconds)
        {
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameLength));
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        /// <summary>Runs frames until the condition holds or the time runs out; answers whether it held.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            int frames = Mathf.RoundToInt(maxSeconds / FrameLength);
            for (int i = 0; i < frames; i++)
            {
                if (condition()) return true;
                Frame();
            }
            return condition();
        }

        /// <summary>Sends OnApplicationPause / OnApplicationFocus to every active behaviour.</summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour b in s_behaviours.ToArray()) if (Live(b) && b.gameObject.activeInHierarchy) Call(b, "OnApplicationPause", paused, true);
            foreach (MonoBehaviour b in s_behaviours.ToArray()) if (Live(b) && b.gameObject.activeInHierarchy) Call(b, "OnApplicationFocus", !paused, true);
        }

        // ---- the frame ---------------------------------------------------------------------

        public static void Frame()
        {
            // Every frame advances the clock by exactly FrameLength, so Time.deltaTime is the same
            // each frame; in a real player, frame time varies.
            Time.Advance(FrameLength);
            Input.BeginFrame();
            RunStarts();
            s_fixedAccumulator += Time.deltaTime;
            while (s_fixedAccumulator >= Time.fixedDeltaTime * 0.999f)
            {
                s_fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedTimeStep = true;
                RunMessage("FixedUpdate");
                PhysicsWorld.Step(Time.fixedDeltaTime);
                Time.inFixedTimeStep = false;
                ResumeCoroutines(Coroutine.Kind.FixedUpdate);
            }
            RunStarts();
            if (s_focusPending)
            {
                // The app comes to the front once it has started, as on a phone.
                s_focusPending = false;
                foreach (MonoBehaviour b in s_behaviours.ToArray()) if (Live(b) && b.gameObject.activeInHierarchy) Call(b, "OnApplicationFocus", true, true);
            }
            RunMessage("Update");
            RunInvokes();
            ResumeCoroutines(Coroutine.Kind.Update);
            RunMessage("LateUpdate");
            // There is no rendering step, so WaitForEndOfFrame coroutines resume right after
            // LateUpdate; Unity resumes them after the frame has been rendered.
            ResumeCoroutines(Coroutine.Kind.EndOfFrame);
            EndOfFrame();
            PlayerPrefs.Flush();
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour b in s_behaviours.ToArray())
            {
                if (b._started || !b._awoken || !Live(b) || !b.isActiveAndEnabled) continue;
                b._started = true;
                object r = CallForResult(b, "Start", null);
                if (r is IEnumerator e) StartCoroutine(b, e, "Start");
            }
        }

        static void RunMessage(string message)
        {
            foreach (MonoBehaviour b in s_behaviours.ToArray())
            {
                if (!b._started || !Live(b) || !b.isActiveAndEnabled) continue;
                MethodInfo[] m = Methods(b.GetType(), message);
                if (m.Length == 0) continue;
                Invoke(b, m[0], null);
            }
        }

        static void EndOfFrame()
        {
            for (int i = s_delayedDestroy.Count - 1; i >= 0; i--)
            {
                if (s_delayedDestroy[i].Key <= Time.time)
                {
                    s_pendingDestroy.Add(s_delayedDestroy[i].Value);
                    s_delayedDestroy.RemoveAt(i);
                }
            }
            while (s_pendingDestroy.Count > 0)
            {
                Object[] list = s_pendingDestroy.ToArray();
                s_pendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
            // A load whose activation is allowed finishes at the end of the frame it was requested
            // in. Only the first queued load is handled each frame, and its progress never passes
            // through the values between 0 and 0.9 that Unity reports while it loads in the
            // background.
            if (s_loads.Count > 0)
            {
                KeyValuePair<string, AsyncOperation> head = s_loads[0];
                if (head.Value.allowSceneActivation)
                {
                    s_loads.RemoveAt(0);
                    LoadNow(head.Key);
                    head.Value.Finish();
                }
                else head.Value.progress = 0.9f;
            }
            s_objects.RemoveAll(g => g._destroyed);
            s_behaviours.RemoveAll(b => b._destroyed);
            s_coroutines.RemoveAll(c => c.Done);
        }

        // ---- registry ----------------------------------------------------------------------

        internal static void Register(GameObject go)
        {
            if (s_prefabDepth > 0) { go._isAsset = true; return; }
            go._inScene = true;
            s_objects.Add(go);
            if (s_suspend > 0) s_pendingActivation.Add(go);
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in s_objects.ToArray()) if (!go._destroyed) yield return go;
        }

        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                if (go._destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) { yield return go; continue; }
                foreach (Component c in go._components.ToArray())
                    if (!c._destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        static bool Live(MonoBehaviour b) { return !b._destroyed && b._gameObject != null && !b._gameObject._destroyed; }

        internal static void ComponentAdded(Component c)
        {
            GameObject go = c._gameObject;
            if (go._isAsset) return;
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null) return;
            s_behaviours.Add(b);
            if (s_suspend == 0 && go.activeInHierarchy) Awaken(b);
        }

        static void Awaken(MonoBehaviour b)
        {
            if (!b._awoken)
            {
                b._awoken = true;
                Call(b, "Awake", null, false);
            }
            if (b._enabled && Live(b) && b.gameObject.activeInHierarchy) Call(b, "OnEnable", null, false);
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            if (s_suspend > 0 || go._isAsset) return;
            foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (!Live(b)) continue;
                if (active)
                {
                    if (b.gameObject.activeInHierarchy) Awaken(b);
                }
                else if (b._awoken && ActiveBelow(b.gameObject, go))
                {
                    StopCoroutines(b, c => true);
                    if (b._enabled) Call(b, "OnDisable", null, false);
                }
            }
        }

        /// <summary>Whether every object from child up to (not including) top is active itself.</summary>
        static bool ActiveBelow(GameObject child, GameObject top)
        {
            for (Transform t = child.transform; t != null && t._gameObject != top; t = t._parent)
                if (!t._gameObject._activeSelf) return false;
            return true;
        }

        internal static void ParentChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now != wasActive) ActivationChanged(go, now);
        }

        internal static void EnabledChanged(MonoBehaviour b, bool enabled)
        {
            if (s_suspend > 0 || !b._awoken) { if (enabled && !b._awoken && s_suspend == 0) Awaken(b); return; }
            Call(b, enabled ? "OnEnable" : "OnDisable", null, false);
        }

        static void ActivatePending()
        {
            GameObject[] list = s_pendingActivation.ToArray();
            s_pendingActivation.Clear();
            foreach (GameObject go in list)
            {
                if (go._destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go._components.ToArray())
                    if (c is MonoBehaviour b && Live(b) && go.activeInHierarchy) Awaken(b);
            }
        }

        internal static void Suspend() { s_suspend++; }
        internal static void Resume()
        {
            if (--s_suspend == 0) ActivatePending();
        }

        // ---- destroy -----------------------------------------------------------------------

        internal static void Destroy(Object obj, float t)
        {
            if (t > 0f) s_delayedDestroy.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
            else if (!s_pendingDestroy.Contains(obj)) s_pendingDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj._destroyed) return;
            if (obj is GameObject go)
            {
                bool active = go.activeInHierarchy;
                MonoBehaviour[] all = go.GetComponentsInChildren<MonoBehaviour>(true);
                foreach (MonoBehaviour b in all)
                {
                    StopCoroutines(b, c => true);
                    CancelInvoke(b, null);
                    if (active && b._awoken && b._enabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable", null, false);
                }
                foreach (MonoBehaviour b in all) if (b._awoken) Call(b, "OnDestroy", null, false);
                MarkDestroyed(go);
                if (go._transform._parent != null) go._transform._parent._children.Remove(go._transform);
                return;
            }
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
            // A component is removed here even if another component on the object requires it
            // through RequireComponent; Unity refuses that removal and logs an error.
            if (obj is Component comp)
            {
                if (comp is MonoBehaviour b)
                {
                    StopCoroutines(b, c => true);
                    CancelInvoke(b, null);
                    if (b._awoken && b._enabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable", null, false);
                    if (b._awoken) Call(b, "OnDestroy", null, false);
                }
                comp._gameObject._components.Remove(comp);
                comp._destroyed = true;
                return;
            }
            obj._destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            go._destroyed = true;
            foreach (Component c in go._components) c._destroyed = true;
            foreach (Transform t in go._transform._children.ToArray()) MarkDestroyed(t._gameObject);
        }

        // ---- scenes and prefabs ------------------------------------------------------------

        internal static void RequestLoad(string name, AsyncOperation op) { s_loads.Add(new KeyValuePair<string, AsyncOperation>(name, op)); }
        internal static bool HasScene(string name) { return s_scenes.ContainsKey(name); }

        static void LoadNow(string name)
        {
            Action build;
            if (!s_scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in s_objects.ToArray())
                if (!go._destroyed && go._transform._parent == null && !go._dontDestroyOnLoad) DestroyNow(go);
            s_objects.RemoveAll(g => g._destroyed);
            s_behaviours.RemoveAll(b => b._destroyed);
            ActiveScene = name;
            Suspend();
            try
            {
                int first = s_objects.Count;
                build();
                for (int i = first; i < s_objects.Count; i++)
                    if (s_objects[i]._transform._parent == null) Cloner.FillBlanks(s_objects[i]);
            }
            finally { Resume(); }
            SceneManagement.SceneManager.RaiseLoaded(name);
        }

        internal static GameObject LoadPrefab(string path)
        {
            GameObject go;
            if (s_prefabs.TryGetValue(path, out go) && go != null) return go;
            Func<GameObject> build;
            if (!s_prefabBuilders.TryGetValue(path, out build)) return null;
            s_prefabDepth++;
            try
            {
                go = build();
                if (go != null)
                {
                    go.name = path.Substring(path.LastIndexOf('/') + 1);
                    Cloner.FillBlanks(go);
                }
            }
            finally { s_prefabDepth--; }
            s_prefabs[path] = go;
            return go;
        }

        // ---- messages ----------------------------------------------------------------------

        static MethodInfo[] Methods(Type type, string name)
        {
            Dictionary<string, MethodInfo[]> byName;
            if (!s_methods.TryGetValue(type, out byName)) s_methods[type] = byName = new Dictionary<string, MethodInfo[]>();
            MethodInfo[] found;
            if (byName.TryGetValue(name, out found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
                if (list.Count > 0) break;
            }
            return byName[name] = list.ToArray();
        }

        /// <summary>Calls a message by name; answers whether the behaviour has it.</summary>
        internal static bool Call(MonoBehaviour b, string name, object arg, bool hasArg)
        {
            MethodInfo m = Pick(Methods(b.GetType(), name), arg, hasArg);
            if (m == null) return false;
            Invoke(b, m, arg);
            return true;
        }

        internal static object CallForResult(MonoBehaviour b, string name, object arg)
        {
            MethodInfo m = Pick(Methods(b.GetType(), name), arg, arg != null);
            return m == null ? null : Invoke(b, m, arg);
        }

        static MethodInfo Pick(MethodInfo[] ms, object arg, bool hasArg)
        {
            MethodInfo none = null, one = null;
            foreach (MethodInfo m in ms)
            {
                ParameterInfo[] p = m.GetParameters();
                if (p.Length == 0) none = none ?? m;
                else if (hasArg && (arg == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(arg))) one = one ?? m;
            }
            return arg != null ? one ?? none : none ?? one;
        }

        static object Invoke(MonoBehaviour b, MethodInfo m, object arg)
        {
            try
            {
                return m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                ReportException(e.InnerException ?? e);
                return null;
            }
        }

        internal static void ReportException(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        internal static void Log(LogType type, string text)
        {
            Action<LogType, string> h = LogReceived;
            if (h != null) h(type, text);
        }

        // ---- coroutines --------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine, methodName);
            s_coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine c in s_coroutines.ToArray())
                if (!c.Done && ReferenceEquals(c.Owner, owner) && which(c)) c.Done = true;
        }

        static void Step(Coroutine c)
        {
            while (!c.Done)
            {
                IEnumerator top = c.Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    c.Done = true;
                    ReportException(e);
                    return;
                }
                if (c.Done) return;
                if (!moved)
                {
                    c.Stack.Pop();
                    if (c.Stack.Count == 0) { c.Done = true; return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.Stack.Push(nested); continue; }
                c.Wait = y;
                c.Frame = Time.frameCount;
                c.WaitKind = Coroutine.Kind.Update;
                if (y is WaitForSeconds w) c.ResumeAt = Time.time + w.m_Seconds;
                else if (y is WaitForSecondsRealtime wr) c.ResumeAt = Time.realtimeSinceStartup + wr.waitTime;
                else if (y is WaitForFixedUpdate) c.WaitKind = Coroutine.Kind.FixedUpdate;
                else if (y is WaitForEndOfFrame) c.WaitKind = Coroutine.Kind.EndOfFrame;
                return;
            }
        }

        static bool Ready(Coroutine c)
        {
            object y = c.Wait;
            if (y is WaitForSeconds) return Time.time >= c.ResumeAt;
            if (y is WaitForSecondsRealtime) return Time.realtimeSinceStartup >= c.ResumeAt;
            if (y is Coroutine other) return other.Done;
            if (y is AsyncOperation op) return op.isDone;
            if (y is CustomYieldInstruction cy) return !cy.keepWaiting;
            return true;
        }

        static void ResumeCoroutines(Coroutine.Kind kind)
        {
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (c.Done) continue;
                if (!Live(c.Owner) || !c.Owner.gameObject.activeInHierarchy) { c.Done = true; continue; }
                if (c.WaitKind != kind || (kind == Coroutine.Kind.Update && c.Frame == Time.frameCount)) continue;
                if (Ready(c)) Step(c);
            }
        }

        // ---- Invoke ------------------------------------------------------------------------

        sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public float At;
            public float Rate;
            public bool Done;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            s_invokes.Add(new InvokeEntry { Owner = owner, Method = method, At = Time.time + time, Rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            foreach (InvokeEntry e in s_invokes) if (ReferenceEquals(e.Owner, owner) && (method == null || e.Method == method)) e.Done = true;
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_invokes.ToArray())
            {
                if (e.Done) continue;
                if (!Live(e.Owner)) { e.Done = true; continue; }
                if (Time.time < e.At) continue;
                if (e.Rate > 0f) e.At += e.Rate; else e.Done = true;
                if (!Call(e.Owner, e.Method, null, false))
                    Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Method + " couldn't be called.");
            }
            s_invokes.RemoveAll(e => e.Done);
        }
    }
}
