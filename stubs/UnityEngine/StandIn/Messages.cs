// The Unity stand-in's own helper (not Unity's code): finds message methods by name (private and inherited too) and calls them, logging exceptions as Unity does.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.StandIn
{
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static MethodInfo Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out MethodInfo found))
                return found;
            for (Type t = type; t != null && t != typeof(Object) && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    int count = m.GetParameters().Length;
                    // Only parameterless methods match, plus OnApplicationPause with its one
                    // parameter; a message Unity calls with an argument, such as
                    // OnApplicationFocus(bool), is never found here.
                    if (m.Name == name && !m.IsGenericMethodDefinition && (count == 0 || (count == 1 && name == "OnApplicationPause")))
                        found = m;
                }
            cache[(type, name)] = found;
            return found;
        }

        internal static object Send(object target, string name, params object[] args)
        {
            MethodInfo m = Find(target.GetType(), name);
            return m == null ? null : Call(target, m, args);
        }

        // A message declared as IEnumerator (e.g. IEnumerator Start) is started as a coroutine, as Unity does.
        internal static object Call(object target, MethodInfo m, params object[] args)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] actual = ps.Length == 0 ? null : new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
                actual[i] = args != null && i < args.Length ? args[i] : (ps[i].HasDefaultValue ? ps[i].DefaultValue : null);
            object result = null;
            try
            {
                result = m.Invoke(target, actual);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            if (result is System.Collections.IEnumerator routine && target is MonoBehaviour mb)
                mb.StartCoroutine(routine);
            return result;
        }
    }
}
