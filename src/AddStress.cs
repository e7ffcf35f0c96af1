/*
 * Generates CPU load either on the main thread, through a coroutine that runs calc m_threadCalcCnt
 * times per frame, or on worker threads that loop over calc. Update compares each public request
 * flag with its private running flag and starts or stops that mode when they differ. Both modes
 * end themselves after m_workTimeSec seconds: SetAutoStopDate stores the deadline and
 * CheckAutoStop clears the flags once it passes. Each worker finds its slot in m_cnts and m_syncs
 * by parsing its thread Name, so those lists are filled before any thread starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System;

public class AddStress : MonoBehaviour {
    [HideInInspector] public bool m_addStressOnCoroutine = false;
    [HideInInspector] public bool m_addStressOnSubThread = false;
    [HideInInspector] public int m_workTimeSec = 30;
    [HideInInspector] public int m_threadCalcCnt = 100;
    [HideInInspector] public int m_createThreadCnt = 2;
    DateTime m_autoStopDate = DateTime.Now;

    /// <summary>
    /// m_syncs holds one lock object per worker, and m_cnts holds one loop counter per worker, at
    /// the same index.
    /// </summary>
    List<Thread> m_threads = new List<Thread>();
    List<UnityEngine.Object> m_syncs = new List<UnityEngine.Object>();
    public List<int> m_cnts = new List<int>();
    public int m_counter = 0;
    /// <summary>
    /// Worker threads read this cached value, which Update refreshes each frame.
    /// </summary>
    float m_deltaTime = 0.2f;
    bool m_addingStressOnCoroutine = false;
    bool m_addingStressOnSubThread = false;
    void Update() {
        m_deltaTime = Time.deltaTime;

        // Before the coroutine starts, calc runs once here on the main thread.
        if (m_addStressOnCoroutine && !m_addingStressOnCoroutine) {
            SetAutoStopDate();
            calc();
            StartCoroutine("AddStressCPU");
        }
        // The request flag is cleared either from outside or by CheckAutoStop once the deadline
        // passes.
        if (!m_addStressOnCoroutine && m_addingStressOnCoroutine) {
            m_addingStressOnCoroutine = false;
            StopCoroutine("AddStressCPU");
        }

        if (m_addStressOnSubThread && !m_addingStressOnSubThread) {
            SetAutoStopDate();
            m_addingStressOnSubThread = true;
            StartOnSubThreads(m_createThreadCnt);
        }
        if (!m_addStressOnSubThread && m_addingStressOnSubThread) {
            m_addingStressOnSubThread = false;
            StopAllThread();
        }
    }

    IEnumerator AddStressCPU() {
        var _ = Time.deltaTime;
        _ = Time.deltaTime;
        _ = Time.deltaTime;

        // StartCoroutine runs the body up to the first yield before returning, so this flag is
        // already set when the next Update checks it, and the coroutine does not start twice.
        m_addingStressOnCoroutine = true;

        while (true) {
            m_deltaTime = Time.deltaTime;
            for (var i = 0; i < m_threadCalcCnt; i++) {
                calc();
            }
            // This passes false, so only the coroutine branch of CheckAutoStop runs; it clears the
            // request flag, and the next Update then stops the coroutine.
            CheckAutoStop(0, false);

            m_counter += 1;
            yield return null;
        }
    }

    void calc() {
        var aD = 422.0e-9;
        var aF = 2.1e-9 * m_deltaTime; // 加速値調整
        var cD = 3.0e-3;
        var cF = 9.2e-3 * m_deltaTime; // 加速値調整
        var cI = 6;
        var cS = 3.4e-3;

        var sF = 5.6e-6 * m_deltaTime; // 加速値調整
        var sI = 2;
        var sJ = 4;

        _ = 422.0e-9;
        _ = 2.1e-9 * m_deltaTime; // 加速値調整
        _ = 3.0e-3;
        _ = 9.2e-3 * m_deltaTime; // 加速値調整
        _ = 6;
        _ = 3.4e-3;

        _ = 2;
        _ = 4;
        _ = 422.0e-9;

        // The floating-point work comes from these trigonometric and power calls, with inputs
        // scaled by the last frame time.
        sF = 3.402823 * Math.Pow(10, 39) * Math.Tan(m_deltaTime) * Math.Cos(m_deltaTime) -
                3.402823 * Math.Pow(10, 38) * Math.Sin(m_deltaTime) * m_deltaTime;
    }

    void StartOnSubThreads(int createThreadCnt = 1) {
        m_threads.Clear();
        m_cnts.Clear();
        m_syncs.Clear();

        // Example: with createThreadCnt 2, slots 0 and 1 are created in m_cnts and m_syncs,
        // matching threads named "0" and "1".
        for (var i = 0; i < createThreadCnt; i++) {
            m_cnts.Add(0);
            m_syncs.Add(new UnityEngine.Object());

            var thread = new Thread(ThreadWork);
            m_threads.Add(thread);
        }

        // Threads are named and started only after every slot exists, so the index lookup in
        // ThreadWork always lands on a filled entry.
        var j = 0;
        foreach (var thread in m_threads) {
            thread.Name = j.ToString();
            thread.Start();
            j += 1;
        }

    }

    void StopAllThread() {
        foreach (var thread in m_threads) {
            if (thread != null) {
                thread.Abort();
            }
        }
    }

    void SetAutoStopDate() {
        m_autoStopDate = DateTime.Now;
        m_autoStopDate = m_autoStopDate.AddSeconds(m_workTimeSec);
    }
    void ThreadWork() {
        var myThreadIndex = int.Parse(Thread.CurrentThread.Name);

        while (true) {
            CheckAutoStop(myThreadIndex);
            Thread.Sleep(0);

            lock (m_syncs[myThreadIndex]) {
                m_cnts[myThreadIndex] += 1;
            }

            for (var i = 0; i < m_threadCalcCnt; i++) {
                calc();
            }

            // When the running flag is cleared, by Update or by CheckAutoStop, the worker that
            // sees it aborts every thread in m_threads, itself included.
            if (!isAddStress(myThreadIndex)) {
                StopAllThread();
            }
        }
    }

    /// <summary>
    /// Each worker locks its own entry, so workers do not contend with one another here.
    /// </summary>
    bool isAddStress(int index) {
        lock (m_syncs[index]) {
            return m_addingStressOnSubThread;
        }
    }

    /// <summary>
    /// The coroutine path only clears the request flag and lets Update stop the coroutine. The
    /// worker path, after the deadline, clears both flags so Update will not restart the workers,
    /// then stops them.
    /// </summary>
    void CheckAutoStop(int index, bool isSubThread = true) {
        if (!isSubThread) {
            if (!m_addStressOnCoroutine) {
                return;
            }
            if (DateTime.Now < m_autoStopDate) {
                return;
            }
            m_addStressOnCoroutine = false;
            return;
        }
        if (!isAddStress(index)) {
            return;
        }
        if (DateTime.Now < m_autoStopDate) {
            return;
        }

        if (isSubThread) {
            lock (m_syncs[index]) {
                m_addingStressOnSubThread = false;
                m_addStressOnSubThread = false;
            }
        }

        StopAllThread();
    }

    /// <summary>
    /// Both modes are halted on quit.
    /// </summary>
    private void OnApplicationQuit() {
        StopAllThread();
        m_addingStressOnCoroutine = false;
        StopCoroutine("AddStressCPU");
    }
}
