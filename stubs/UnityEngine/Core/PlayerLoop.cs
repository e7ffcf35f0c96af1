// Stand-in for the Unity player's frame loop. PlayerLoop is the host's driver (the start and the
// tests call Frame/Run/Reset); Engine keeps the live scene and runs, in Unity's order: scene loads,
// Start, FixedUpdate with the physics step, Update, coroutines, Invoke timers, LateUpdate, WaitForEndOfFrame, Destroy.
// Magic methods are found by reflection by name, any access level, most-derived declaration first.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The host's frame driver.</summary>
    public static class PlayerLoop
    {
        /// <summary>Runs one frame of dt seconds (unscaled; Time.timeScale scales it).</summary>
        public static void Frame(float dt = 1f / 60f)
        {
            Engine.Frame(dt);
        }

        /// <summary>Runs frames of dt seconds until the given seconds have passed.</summary>
        public static void Run(float seconds, float dt = 1f / 60f)
        {
            if (dt <= 0f) throw new ArgumentOutOfRangeException("dt");
            int n = (int)Math.Ceiling(seconds / dt - 1e-4);
            for (int i = 0; i < n; i++) Engine.Frame(dt);
        }

        /// <summary>Destroys every live object at once (OnDisable/OnDestroy run) and clears coroutines,
        /// timers, Time, pending scene loads, SceneManager.Loader and fed input.</summary>
        public static void Reset()
        {
            Engine.Reset();
        }
    }

    internal static class Engine
    {
        private sealed class InvokeTimer
        {
            public MonoBehaviour owner;
            public MethodInfo method;
            public double at;
            public bool done;
        }

        private static readonly List<GameObject> s_objects = new List<GameObject>();
        private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        private static readonly List<InvokeTimer> s_invokes = new List<InvokeTimer>();
        private static readonly List<KeyValuePair<Object, double>> s_delayed = new List<KeyValuePair<Object, double>>();
        private static readonly List<Object> s_pending = new List<Object>();
        private static readonly List<string> s_sceneLoads = new List<string>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_magic = new Dictionary<(Type, string), MethodInfo>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
        private static double s_fixedAcc;

        internal static void Register(GameObject go)
        {
            s_objects.Add(go);
        }

        /// <summary>Every GameObject in creation order (destroyed ones may linger until the frame ends): read only.</summary>
        internal static List<GameObject> AllObjects()
        {
            return s_objects;
        }

        // ---- reflection ----

        /// <summary>The most-derived method of that name declared below MonoBehaviour: parameterless, or taking one arg.</summary>
        internal static MethodInfo MagicMethod(Type type, string name, Type arg = null)
        {
            var key = (type, arg == null ? name : name + "(" + arg.Name);
            if (s_magic.TryGetValue(key, out MethodInfo m)) return m;
            m = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                    null, arg == null ? Type.EmptyTypes : new[] { arg }, null);
                if (m != null) break;
            }
            s_magic[key] = m;
            return m;
        }

        /// <summary>A parameterless instance method by name for Invoke/StartCoroutine(string), public ones of MonoBehaviour too.</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            var key = (type, name);
            if (s_methods.TryGetValue(key, out MethodInfo m)) return m;
            m = null;
            if (name != null)
            {
                for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                {
                    m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                        null, Type.EmptyTypes, null);
                    if (m != null) break;
                }
            }
            s_methods[key] = m;
            return m;
        }

        private static object Call(MonoBehaviour mb, MethodInfo m, object[] args = null)
        {
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        private static object Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = MagicMethod(mb.GetType(), name);
            return m == null ? null : Call(mb, m);
        }

        /// <summary>A physics message (one argument) to every awake script of the object, enabled or not, as Unity sends it.</summary>
        internal static void SendMessage(GameObject go, string name, object arg)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (ReferenceEquals(mb, null) || mb.m_destroyed || !mb.m_awoken) continue;
                // The lookup matches only a method taking exactly one parameter. A handler
                // declared with no parameter, such as OnCollisionEnter(), is never found here and
                // gets no call, though Unity still calls it.
                MethodInfo m = MagicMethod(mb.GetType(), name, arg.GetType());
                if (m != null) Call(mb, m, new[] { arg });
            }
        }

        // ---- activation ----

        /// <summary>Awake (once) then OnEnable, for a MonoBehaviour on an active object.</summary>
        internal static void Activate(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (ReferenceEquals(mb, null) || mb.m_destroyed) return;
            if (!mb.m_awoken)
            {
                mb.m_awoken = true;
                Call(mb, "Awake");
                if (mb.m_destroyed || !mb.m_gameObject.activeInHierarchy) return;
            }
            if (mb.m_enabled && !mb.m_enableSent)
            {
                mb.m_enableSent = true;
                Call(mb, "OnEnable");
            }
        }

        /// <summary>OnDisable if OnEnable was sent; stops its coroutines when the object goes inactive.</summary>
        internal static void Deactivate(Component c, bool stopCoroutines)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (ReferenceEquals(mb, null)) return;
            if (mb.m_enableSent)
            {
                mb.m_enableSent = false;
                Call(mb, "OnDisable");
            }
            if (stopCoroutines) StopCoroutines(mb);
        }

        /// <summary>The object and its descendants, pre-order; activeSelfOnly leaves out inactive children's branches.</summary>
        private static void Subtree(GameObject go, bool activeSelfOnly, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.m_transform.m_children.ToArray())
            {
                if (child.m_destroyed || (activeSelfOnly && !child.m_gameObject.m_activeSelf)) continue;
                Subtree(child.m_gameObject, activeSelfOnly, list);
            }
        }

        internal static void HierarchyActiveChanged(GameObject go, bool nowActive)
        {
            List<GameObject> list = new List<GameObject>();
            Subtree(go, true, list);
            foreach (GameObject g in list)
            {
                if (g.m_destroyed || g.activeInHierarchy != nowActive) continue;
                foreach (Component c in g.m_components.ToArray())
                {
                    if (c.m_destroyed || g.activeInHierarchy != nowActive) continue;
                    if (nowActive) Activate(c);
                    else Deactivate(c, true);
                }
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (mb.m_destroyed || ReferenceEquals(mb.m_gameObject, null) || !mb.m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine();
            c.m_owner = mb;
            c.m_routine = routine;
            c.m_methodName = methodName;
            c.m_stack.Add(routine);
            s_coroutines.Add(c);
            Step(c);
            return c;
        }

        /// <summary>Runs the coroutine until its next wait.</summary>
        private static void Step(Coroutine c)
        {
            while (!c.m_finished)
            {
                IEnumerator top = c.m_stack[c.m_stack.Count - 1];
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.m_finished = true;
                    return;
                }
                if (c.m_finished) return;   // stopped from inside
                c.m_lastFrame = Time.s_frameCount;
                if (!moved)
                {
                    c.m_stack.RemoveAt(c.m_stack.Count - 1);
                    if (c.m_stack.Count == 0)
                    {
                        c.m_finished = true;
                        foreach (Coroutine w in c.m_waiters.ToArray())
                        {
                            if (!w.m_finished && w.m_wait == Coroutine.WaitKind.Other) Step(w);
                        }
                        c.m_waiters.Clear();
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y == null)
                {
                    c.m_wait = Coroutine.WaitKind.NextFrame;
                    return;
                }
                if (y is WaitForSeconds ws)
                {
                    c.m_wait = Coroutine.WaitKind.Seconds;
                    c.m_waitUntil = Time.s_time + ws.m_seconds;
                    return;
                }
                if (y is WaitForEndOfFrame)
                {
                    c.m_wait = Coroutine.WaitKind.EndOfFrame;
                    return;
                }
                if (y is Coroutine other)
                {
                    if (other.m_finished) continue;
                    c.m_wait = Coroutine.WaitKind.Other;
                    other.m_waiters.Add(c);
                    return;
                }
                if (y is IEnumerator nested)
                {
                    c.m_stack.Add(nested);
                    continue;
                }
                // A WaitForFixedUpdate reaches this line too, so it resumes in the next frame's
                // pass after Update. Unity instead resumes it right after the fixed step.
                c.m_wait = Coroutine.WaitKind.NextFrame;   // AsyncOperation (always done) and anything else
                return;
            }
        }

        internal static void StopCoroutine(Coroutine c)
        {
            c.m_finished = true;
        }

        internal static List<Coroutine> CoroutinesOf(MonoBehaviour mb)
        {
            List<Coroutine> list = new List<Coroutine>();
            foreach (Coroutine c in s_coroutines)
            {
                if (!c.m_finished && ReferenceEquals(c.m_owner, mb)) list.Add(c);
            }
            return list;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in s_coroutines)
            {
                if (ReferenceEquals(c.m_owner, mb)) c.m_finished = true;
            }
        }

        private static bool Alive(MonoBehaviour mb)
        {
            return !mb.m_destroyed && mb.m_gameObject.activeInHierarchy;
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (c.m_finished) continue;
                if (!Alive(c.m_owner)) { c.m_finished = true; continue; }
                if (endOfFrame)
                {
                    if (c.m_wait == Coroutine.WaitKind.EndOfFrame) Step(c);
                    continue;
                }
                if (c.m_lastFrame == Time.s_frameCount) continue;
                if (c.m_wait == Coroutine.WaitKind.NextFrame) Step(c);
                else if (c.m_wait == Coroutine.WaitKind.Seconds && Time.s_time >= c.m_waitUntil) Step(c);
            }
        }

        // ---- Invoke ----

        internal static void Invoke(MonoBehaviour mb, string methodName, float time)
        {
            MethodInfo m = FindMethod(mb.GetType(), methodName);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            s_invokes.Add(new InvokeTimer { owner = mb, method = m, at = Time.s_time + time });
        }

        internal static void CancelInvokes(MonoBehaviour mb, string methodName = null)
        {
            foreach (InvokeTimer t in s_invokes)
            {
                if (ReferenceEquals(t.owner, mb) && (methodName == null || t.method.Name == methodName)) t.done = true;
            }
        }

        private static void RunInvokes()
        {
            foreach (InvokeTimer t in s_invokes.ToArray())
            {
                if (t.done) continue;
                if (t.owner.m_destroyed) { t.done = true; continue; }
                if (Time.s_time < t.at) continue;
                t.done = true;
                Call(t.owner, t.method);
            }
            s_invokes.RemoveAll(t => t.done);
        }

        // ---- Destroy ----

        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.m_destroyed) return;
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            if (t > 0f)
            {
                s_delayed.Add(new KeyValuePair<Object, double>(obj, Time.s_time + t));
                return;
            }
            if (obj.m_destroyPending) return;
            obj.m_destroyPending = true;
            s_pending.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed) return;
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component c) DestroyComponent(c);
            else obj.m_destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Deactivate(mb, true);
                CancelInvokes(mb);
                if (mb.m_awoken && !mb.m_destroyed) Call(mb, "OnDestroy");
            }
            c.m_destroyed = true;
            if (!ReferenceEquals(c.m_gameObject, null)) c.m_gameObject.m_components.Remove(c);
        }

        private static void DestroyGameObject(GameObject go)
        {
            List<GameObject> list = new List<GameObject>();
            Subtree(go, false, list);
            foreach (GameObject g in list)
            {
                foreach (Component c in g.m_components.ToArray()) Deactivate(c, true);
            }
            foreach (GameObject g in list)
            {
                foreach (Component c in g.m_components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.m_awoken && !mb.m_destroyed)
                    {
                        CancelInvokes(mb);
                        Call(mb, "OnDestroy");
                    }
                }
            }
            foreach (GameObject g in list)
            {
                foreach (Component c in g.m_components)
                {
                    c.m_destroyed = true;
                    if (c is MonoBehaviour mb) { StopCoroutines(mb); CancelInvokes(mb); }
                }
                g.m_destroyed = true;
            }
            Transform t = go.m_transform;
            if (!ReferenceEquals(t.m_parent, null))
            {
                t.m_parent.m_children.Remove(t);
                t.m_parent = null;
            }
        }

        private static void RunDestroys()
        {
            for (int i = s_delayed.Count - 1; i >= 0; i--)
            {
                if (Time.s_time >= s_delayed[i].Value)
                {
                    Destroy(s_delayed[i].Key, 0f);
                    s_delayed.RemoveAt(i);
                }
            }
            while (s_pending.Count > 0)
            {
                Object[] batch = s_pending.ToArray();
                s_pending.Clear();
                foreach (Object o in batch)
                {
                    o.m_destroyPending = false;
                    DestroyNow(o);
                }
            }
        }

        // ---- scene loading ----

        internal static void RequestSceneLoad(string sceneName)
        {
            s_sceneLoads.Add(sceneName);
        }

        private static void RunSceneLoads()
        {
            while (s_sceneLoads.Count > 0)
            {
                string sceneName = s_sceneLoads[0];
                s_sceneLoads.RemoveAt(0);
                Action<string> loader = SceneManager.Loader;
                if (loader == null) continue;
                // The old scene goes, apart from DontDestroyOnLoad roots and the host's prefabs (assets).
                foreach (GameObject go in s_objects.ToArray())
                {
                    if (!go.m_destroyed && ReferenceEquals(go.m_transform.m_parent, null) && !go.m_dontDestroyOnLoad && !Resources.Prefabs.ContainsValue(go))
                        DestroyGameObject(go);
                }
                Time.s_levelLoadTime = Time.s_time;
                try
                {
                    loader(sceneName);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        // ---- the frame ----

        private static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in s_objects.ToArray())
            {
                if (go.m_destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_components)
                {
                    if (c is MonoBehaviour mb && !mb.m_destroyed) list.Add(mb);
                }
            }
            return list;
        }

        private static bool Runs(MonoBehaviour mb)
        {
            return !mb.m_destroyed && mb.m_enabled && mb.m_awoken && mb.m_gameObject.activeInHierarchy;
        }

        private static void Send(List<MonoBehaviour> list, string name)
        {
            foreach (MonoBehaviour mb in list)
            {
                MethodInfo m = MagicMethod(mb.GetType(), name);
                if (m != null && mb.m_started && Runs(mb)) Call(mb, m);
            }
        }

        internal static void Frame(float dt)
        {
            Time.s_frameCount++;
            Time.s_unscaledDeltaTime = dt;
            Time.s_deltaTime = dt * Time.timeScale;
            Time.s_time += Time.s_deltaTime;
            // Unlike Unity, which caps deltaTime at Time.maximumDeltaTime, this stub never caps
            // the scaled frame time. A single long frame therefore runs every fixed step it covers
            // below. For example, dt 1 with a fixedDeltaTime of 0.02 gives 50 FixedUpdate and
            // physics steps in that one frame.
            Time.s_realtime += dt;

            RunSceneLoads();

            List<MonoBehaviour> list = Behaviours();
            foreach (MonoBehaviour mb in list)
            {
                if (mb.m_started || !Runs(mb)) continue;
                mb.m_started = true;
                object r = Call(mb, "Start");
                if (r is IEnumerator e && Alive(mb)) StartCoroutine(mb, e, null);
            }

            float fixedDt = Time.fixedDeltaTime;
            if (fixedDt > 0f)
            {
                s_fixedAcc += Time.s_deltaTime;
                while (s_fixedAcc >= fixedDt - 1e-7)
                {
                    s_fixedAcc -= fixedDt;
                    Time.s_inFixed = true;
                    try
                    {
                        Send(list, "FixedUpdate");
                        Physics.Step(fixedDt);
                    }
                    finally { Time.s_inFixed = false; }
                }
            }

            Send(list, "Update");
            ResumeCoroutines(false);
            RunInvokes();
            Send(Behaviours(), "LateUpdate");
            ResumeCoroutines(true);
            RunDestroys();

            s_coroutines.RemoveAll(c => c.m_finished);
            s_objects.RemoveAll(g => g.m_destroyed);
            Input.EndFrame();
        }

        internal static void Reset()
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                if (!go.m_destroyed && ReferenceEquals(go.m_transform.m_parent, null)) DestroyGameObject(go);
            }
            foreach (GameObject go in s_objects.ToArray())
            {
                if (!go.m_destroyed) DestroyGameObject(go);
            }
            s_objects.Clear();
            foreach (Coroutine c in s_coroutines) c.m_finished = true;
            s_coroutines.Clear();
            s_invokes.Clear();
            s_delayed.Clear();
            foreach (Object o in s_pending) o.m_destroyPending = false;
            s_pending.Clear();
            s_sceneLoads.Clear();
            s_fixedAcc = 0;
            Time.ResetClock();
            SceneManager.Loader = null;
            Resources.Prefabs.Clear();
            Input.Clear();
            Physics.Clear();
        }
    }
}
