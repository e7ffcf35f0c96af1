// Stand-in for Unity's Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame and WaitWhile,
// real: the frame driver (PlayerLoop.cs) resumes them in Unity's order.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum WaitKind { NextFrame, Seconds, EndOfFrame, Other }

        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;          // the enumerator given to StartCoroutine
        internal string m_methodName;            // set when started by name
        internal readonly List<IEnumerator> m_stack = new List<IEnumerator>();
        internal WaitKind m_wait;
        internal double m_waitUntil;
        internal int m_lastFrame;                // frame of the last step: a fresh yield waits for the next frame
        internal bool m_finished;
        internal readonly List<Coroutine> m_waiters = new List<Coroutine>();

        internal Coroutine() { }
    }

    /// <summary>Suspends a coroutine for the given seconds of scaled time.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    /// <summary>Resumes a coroutine at the end of the frame, after LateUpdate.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>Suspends a coroutine while the predicate is true (checked once a frame).</summary>
    public sealed class WaitWhile : IEnumerator
    {
        private readonly Func<bool> m_predicate;

        public WaitWhile(Func<bool> predicate)
        {
            m_predicate = predicate;
        }

        public object Current { get { return null; } }

        public bool MoveNext()
        {
            return m_predicate();
        }

        public void Reset() { }
    }
}
