// Stand-in for Unity's UnityEngine.Events (UnityAction delegates, UnityEventBase, UnityEvent,
// UnityEvent<T0, T1>), real: Invoke calls the listeners added at run time in the order added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> m_calls = new List<Delegate>();

        public void RemoveAllListeners() { m_calls.Clear(); }

        internal void Add(Delegate call) { if (call != null) m_calls.Add(call); }

        /// <summary>Removes every registration of an equal delegate (same target and method).</summary>
        internal void Remove(Delegate call) { m_calls.RemoveAll(d => d.Equals(call)); }

        internal void InvokeAll(Action<Delegate> run)
        {
            foreach (Delegate d in m_calls.ToArray()) run(d);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { InvokeAll(d => ((UnityAction)d)()); }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { Add(call); }
        public void Invoke(T0 arg0, T1 arg1) { InvokeAll(d => ((UnityAction<T0, T1>)d)(arg0, arg1)); }
    }
}
