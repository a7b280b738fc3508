// Stand-in for the Unity engine: UnityEvent, the listener lists that buttons and scroll snaps raise.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
    }

    [System.Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> _calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { _calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in _calls.ToArray()) a(arg0); }
    }
}
