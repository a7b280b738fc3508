// Stand-in for the Unity engine: coroutines and the things a coroutine can wait for.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Kind { Update, FixedUpdate, EndOfFrame }
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Root;
        internal readonly string MethodName;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal bool Done;
        internal object Wait;
        internal Kind WaitKind;
        internal float ResumeAt;
        internal int Frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Owner = owner;
            Root = routine;
            MethodName = methodName;
            Stack.Push(routine);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    /// <summary>
    /// This stub has only a parameterless constructor, so waitTime must be set afterwards; Unity's
    /// WaitForSecondsRealtime takes the time in its constructor.
    /// </summary>
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float _until = -1f;
        public float waitTime { get; set; }
        public override bool keepWaiting
        {
            get
            {
                if (_until < 0f) _until = Time.realtimeSinceStartup + waitTime;
                return Time.realtimeSinceStartup < _until;
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        bool _isDone;
        public bool isDone { get { return _isDone; } }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        /// <summary>
        /// Here a handler added after Finish has run is never called; Unity calls a handler
        /// registered on an already finished operation right away.
        /// </summary>
        public event System.Action<AsyncOperation> completed;

        internal void Finish()
        {
            _isDone = true;
            progress = 1f;
            System.Action<AsyncOperation> c = completed;
            if (c != null) c(this);
        }
    }
}
