// Stand-in for Unity's UnityEngine.Events (not Unity's code): UnityEvent calls its persistent (inspector-wired) calls, then its runtime listeners, in order.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public enum UnityEventCallState
    {
        Off,
        EditorAndRuntime,
        RuntimeOnly
    }

    /// <summary>
    /// One inspector-wired call: a method of a target object, called with no argument, with a fixed
    /// argument, or (argument unset, one parameter) with the event's own argument.
    /// </summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string method;
        public object argument;
        public UnityEventCallState callState = UnityEventCallState.RuntimeOnly;

        internal void Invoke(object[] eventArgs)
        {
            if (callState == UnityEventCallState.Off || target == null)
                return;
            MethodInfo m = null;
            for (Type t = target.GetType(); t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1
                        && (argument == null || x.GetParameters().Length == 1)
                        && (argument != null || x.GetParameters().Length == 0 || eventArgs.Length == 1));
            if (m == null)
            {
                Debug.LogError("UnityEvent: " + target.GetType().Name + " has no method " + method);
                return;
            }
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 0)
                m.Invoke(target, null);
            else
                m.Invoke(target, new[] { argument != null ? Convert.ChangeType(argument, ps[0].ParameterType) : eventArgs[0] });
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] internal List<PersistentCall> persistentCalls = new List<PersistentCall>();

        public int GetPersistentEventCount()
        {
            return persistentCalls.Count;
        }

        public void SetPersistentListenerState(int index, UnityEventCallState state)
        {
            persistentCalls[index].callState = state;
        }

        protected void InvokePersistent(params object[] eventArgs)
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
                call.Invoke(eventArgs);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] private List<UnityAction> calls;

        private List<UnityAction> Calls => calls ?? (calls = new List<UnityAction>());

        public void AddListener(UnityAction call)
        {
            Calls.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            Calls.RemoveAll(c => c == call);
        }

        public void Invoke()
        {
            InvokePersistent();
            foreach (UnityAction call in Calls.ToArray())
                call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] private List<UnityAction<T0>> calls;

        private List<UnityAction<T0>> Calls => calls ?? (calls = new List<UnityAction<T0>>());

        public void AddListener(UnityAction<T0> call)
        {
            Calls.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            Calls.RemoveAll(c => c == call);
        }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            foreach (UnityAction<T0> call in Calls.ToArray())
                call(arg0);
        }
    }
}
