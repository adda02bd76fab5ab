// Stand-in of Unity's player loop: lifecycle messages, coroutines, stepped time, destroy queue, main-thread
// synchronization context and the log, for running the game's scripts without Unity.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    internal static class Runtime
    {
        internal const float FrameTime = 1f / 30f;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static MainContext context = new MainContext();
        internal static readonly ConcurrentQueue<string> log = new ConcurrentQueue<string>();
        // Engine parts that tick once a frame (tweens, behaviour trees, animators, physics) hook in here.
        internal static event Action BeforeUpdate, AfterUpdate, FrameEnd, Resetting;
        internal static float time;
        internal static int frameCount;

        internal static void Reset()
        {
            foreach (var go in roots.ToArray()) DestroyNow(go);
            roots.Clear(); behaviours.Clear(); coroutines.Clear(); destroyQueue.Clear();
            while (log.TryDequeue(out _)) { }
            // A new context drops continuations (timers) left from the last run.
            context = new MainContext();
            time = 0; frameCount = 0;
            Resetting?.Invoke();
        }

        internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) => roots.Remove(go);

        internal static IEnumerable<GameObject> AllActive()
        {
            var stack = new Stack<Transform>(roots.Where(r => r.activeInHierarchy).Select(r => r.transform).Reverse());
            while (stack.Count > 0)
            {
                var t = stack.Pop();
                yield return t.gameObject;
                for (int i = t.m_Children.Count - 1; i >= 0; i--)
                    if (t.m_Children[i].gameObject.m_ActiveSelf) stack.Push(t.m_Children[i]);
            }
        }

        #region messages
        static MethodInfo Find(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && t != typeof(Behaviour); t = t.BaseType)
            {
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) break;
            }
            return messages[(type, name)] = m;
        }

        internal static void Send(Behaviour b, string name)
        {
            var m = Find(b.GetType(), name);
            if (m != null) Invoke(b, m);
        }

        internal static void Invoke(object target, MethodInfo m, params object[] args)
        {
            try
            {
                m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
        #endregion

        #region lifecycle
        internal static void ComponentAdded(Component c)
        {
            if (c is Behaviour b && c.gameObject.activeInHierarchy) Wake(b);
        }

        static void Wake(Behaviour b)
        {
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                behaviours.Add(b);
                Send(b, "Awake");
            }
            if (b.m_Enabled && !b.m_EnabledCalled && !b.m_Destroyed && b.gameObject.activeInHierarchy)
            {
                b.m_EnabledCalled = true;
                Send(b, "OnEnable");
            }
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (now && !was) Activate(go);
            else if (was && !now) Deactivate(go);
        }

        // Awake and OnEnable, parents before children, for an object that has become active.
        internal static void Activate(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is Behaviour b) Wake(b);
            }
            foreach (var child in go.transform.m_Children.ToArray())
                if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
            {
                if (c is Behaviour b && b.m_EnabledCalled)
                {
                    b.m_EnabledCalled = false;
                    Send(b, "OnDisable");
                }
                if (c is MonoBehaviour mb) StopCoroutines(mb);
            }
            foreach (var child in go.transform.m_Children.ToArray())
                if (child.gameObject.m_ActiveSelf) Deactivate(child.gameObject);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.gameObject.activeInHierarchy) return;
            if (b.m_Enabled) Wake(b);
            else if (b.m_EnabledCalled)
            {
                b.m_EnabledCalled = false;
                Send(b, "OnDisable");
            }
        }
        #endregion

        #region destroy
        internal static void Destroy(Object obj, float delay)
        {
            if (obj == null) return;
            destroyQueue.Add((obj, time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                DestroyTree(go);
                go.transform.Attach(null);
                RemoveRoot(go);
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b)
                {
                    if (b.m_EnabledCalled) { b.m_EnabledCalled = false; Send(b, "OnDisable"); }
                    if (b.m_Awoken) Send(b, "OnDestroy");
                    behaviours.Remove(b);
                    if (b is MonoBehaviour mb) StopCoroutines(mb);
                }
                c.gameObject.m_Components.Remove(c);
                c.m_Destroyed = true;
            }
            else obj.m_Destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var c in go.m_Components)
            {
                if (c is Behaviour b)
                {
                    if (b.m_Awoken) Send(b, "OnDestroy");
                    behaviours.Remove(b);
                    if (b is MonoBehaviour mb) StopCoroutines(mb);
                }
                c.m_Destroyed = true;
            }
            foreach (var child in go.transform.m_Children.ToArray()) DestroyTree(child.gameObject);
            go.m_Destroyed = true;
        }
        #endregion

        #region coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { m_Owner = owner };
            if (routine == null) return c;
            c.m_Stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutine(Coroutine c)
        {
            if (c == null) return;
            c.m_Done = true;
            coroutines.Remove(c);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines.Where(c => c.m_Owner == (object)owner).ToArray()) StopCoroutine(c);
        }

        static void Step(Coroutine c)
        {
            c.m_LastFrame = frameCount;
            c.m_ResumeTime = 0;
            while (!c.m_Done)
            {
                if (c.m_Stack.Count == 0) { StopCoroutine(c); return; }
                var e = c.m_Stack.Peek();
                bool moved;
                try { moved = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); StopCoroutine(c); return; }
                if (!moved) { c.m_Stack.Pop(); continue; }
                switch (e.Current)
                {
                    case WaitForSeconds w: c.m_ResumeTime = time + w.m_Seconds; return;
                    case WaitForEndOfFrame _: c.m_WaitEndOfFrame = true; return;
                    case IEnumerator inner: c.m_Stack.Push(inner); continue;
                    default: return;
                }
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.m_Done) continue;
                if (c.m_Owner == null) { StopCoroutine(c); continue; }
                if (endOfFrame != c.m_WaitEndOfFrame || c.m_LastFrame == frameCount && !endOfFrame || c.m_ResumeTime > time + 1e-4f) continue;
                c.m_WaitEndOfFrame = false;
                Step(c);
            }
        }
        #endregion

        #region frame
        static readonly object[] none = new object[0];

        static void Each(string message, Func<Behaviour, bool> filter = null)
        {
            foreach (var b in behaviours.ToArray())
            {
                if (!b.m_Started || !b.isActiveAndEnabled || filter != null && !filter(b)) continue;
                Send(b, message);
            }
        }

        // One frame of the player loop, with time stepped by a fixed 1/30 s.
        internal static void Frame()
        {
            SynchronizationContext.SetSynchronizationContext(context);
            frameCount++;
            time += FrameTime;
            context.Pump();
            foreach (var b in behaviours.ToArray())
            {
                if (b.m_Started || !b.isActiveAndEnabled) continue;
                b.m_Started = true;
                Send(b, "Start");
            }
            Each("FixedUpdate");
            BeforeUpdate?.Invoke();
            Each("Update");
            RunCoroutines(false);
            AfterUpdate?.Invoke();
            Each("LateUpdate");
            RunCoroutines(true);
            foreach (var d in destroyQueue.ToArray())
            {
                if (d.time > time + 1e-4f) continue;
                destroyQueue.Remove(d);
                DestroyNow(d.obj);
            }
            FrameEnd?.Invoke();
            context.Pump();
        }
        #endregion
    }

    // Runs await continuations on the frame loop's thread; an exception from async void code is logged.
    internal sealed class MainContext : SynchronizationContext
    {
        readonly ConcurrentQueue<(SendOrPostCallback, object)> queue = new ConcurrentQueue<(SendOrPostCallback, object)>();
        public override void Post(SendOrPostCallback d, object state) => queue.Enqueue((d, state));
        public override void Send(SendOrPostCallback d, object state) => d(state);
        internal void Pump()
        {
            for (int i = 0; i < 10000 && queue.TryDequeue(out var item); i++)
            {
                try { item.Item1(item.Item2); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }

    public static class Time
    {
        public static float deltaTime => Runtime.FrameTime;
        public static float fixedDeltaTime => Runtime.FrameTime;
        public static float time => Runtime.time;
        public static int frameCount => Runtime.frameCount;
    }

    public static class Debug
    {
        static void Write(string s)
        {
            Runtime.log.Enqueue(s);
        }
        public static void Log(object message) => Write(message?.ToString());
        public static void LogWarning(object message) => Write("[warning] " + message);
        public static void LogError(object message) => Write("[error] " + message);
        public static void LogException(Exception e) => Write("[exception] " + e);
        public static void DrawLine(Vector3 a, Vector3 b, Color color = default) { }
        public static void DrawRay(Vector3 a, Vector3 d, Color color = default) { }
    }
}
