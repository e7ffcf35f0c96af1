// Stand-in for Unity's MonoBehaviour, real: coroutines and Invoke timers, run by the frame driver
// (PlayerLoop.cs), which also calls the magic methods (Awake, Start, Update...) found by reflection.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;       // Awake has run
        internal bool m_started;      // Start has run
        internal bool m_enableSent;   // OnEnable sent and not yet matched by OnDisable

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine;
            try
            {
                routine = (IEnumerator)m.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
            return Engine.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (ReferenceEquals(routine, null) || !ReferenceEquals(routine.m_owner, this)) return;
            Engine.StopCoroutine(routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            if (routine == null) return;
            foreach (Coroutine c in Engine.CoroutinesOf(this))
            {
                if (ReferenceEquals(c.m_routine, routine)) Engine.StopCoroutine(c);
            }
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Engine.CoroutinesOf(this))
            {
                if (c.m_methodName != null && c.m_methodName == methodName) Engine.StopCoroutine(c);
            }
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this);
        }

        /// <summary>Calls the named method after the given time (scaled).</summary>
        public void Invoke(string methodName, float time)
        {
            Engine.Invoke(this, methodName, time);
        }

        public void CancelInvoke()
        {
            Engine.CancelInvokes(this);
        }

        /// <summary>Cancels the pending Invoke calls of the named method.</summary>
        public void CancelInvoke(string methodName)
        {
            Engine.CancelInvokes(this, methodName);
        }
    }
}
