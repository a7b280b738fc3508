// Stand-in for the Unity engine: MonoBehaviour, whose messages, coroutines and Invoke the Host runs.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = Host.CallForResult(this, methodName, value) as IEnumerator;
            return routine == null ? null : Host.StartCoroutine(this, routine, methodName);
        }
        public void StopCoroutine(Coroutine routine) { Host.StopCoroutines(this, c => ReferenceEquals(c, routine)); }
        public void StopAllCoroutines() { Host.StopCoroutines(this, c => true); }

        public void Invoke(string methodName, float time) { Host.AddInvoke(this, methodName, time, -1f); }
    }
}
