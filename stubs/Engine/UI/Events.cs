// Stand-in of UnityEngine.Events (UnityEvent with runtime listeners and calls saved in data files).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // A call saved in a prefab: a method by name on an object of the same file.
    [Serializable]
    internal class PersistentCall
    {
        public Object m_Target;
        public string m_Method;
        public string m_Argument;

        internal void Invoke(object[] args)
        {
            if (m_Target == null) return;
            var m = m_Target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == m_Method && x.GetParameters().Length <= 1);
            if (m == null) { Debug.LogError($"{m_Target.GetType().Name} has no method {m_Method}"); return; }
            var ps = m.GetParameters();
            object[] a = ps.Length == 0 ? null : m_Argument != null ? new[] { Convert.ChangeType(m_Argument, ps[0].ParameterType) } : args.Take(1).ToArray();
            Runtime.Invoke(m_Target, m, a);
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] internal List<PersistentCall> m_Calls = new List<PersistentCall>();
        [NonSerialized] internal List<Delegate> listeners = new List<Delegate>();

        public void RemoveAllListeners() => listeners.Clear();

        protected void InvokeAll(params object[] args)
        {
            foreach (var c in m_Calls.ToArray()) c.Invoke(args);
            // DynamicInvoke wraps an exception thrown by a listener in a
            // TargetInvocationException. Unity calls the delegate directly, so the listener's own
            // exception reaches the caller.
            foreach (var l in listeners.ToArray()) l.DynamicInvoke(args);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void Invoke() => InvokeAll();
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public void Invoke(T0 arg0) => InvokeAll(arg0);
    }
}
