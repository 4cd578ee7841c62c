// Stand-in for Unity's message dispatch (Awake, Start, Update, OnMouse*, OnTrigger*), found by name with reflection (Unity is not available here).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();
        static readonly object[] noArgs = new object[0];

        // The most-derived declaration of a message method: no parameters, or (for trigger messages) one Collider parameter.
        static MethodInfo Find(Type type, string name, bool colliderArg)
        {
            if (cache.TryGetValue((type, name), out MethodInfo found)) return found;
            const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                MethodInfo noParam = null, withParam = null;
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0) noParam = m;
                    else if (colliderArg && ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(typeof(Collider))) withParam = m;
                }
                found = withParam ?? noParam;
                if (found != null) break;
            }
            cache[(type, name)] = found;
            return found;
        }

        internal static void Send(Object target, string name)
        {
            MethodInfo m = Find(target.GetType(), name, false);
            if (m != null) Call(m, target, noArgs);
        }

        internal static void Send(Object target, string name, Collider other)
        {
            MethodInfo m = Find(target.GetType(), name, true);
            if (m != null) Call(m, target, m.GetParameters().Length == 0 ? noArgs : new object[] { other });
        }

        // Sends a message to every MonoBehaviour on g.
        internal static void SendToObject(GameObject g, string name, Collider other = null)
        {
            if (g.components.Count == 0) return;
            foreach (Component c in g.components.ToArray())
            {
                if (c.destroyed || !(c is MonoBehaviour)) continue;
                if (other == null) Send(c, name); else Send(c, name, other);
            }
        }

        static void Call(MethodInfo m, object target, object[] args)
        {
            try { m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { Engine.Report(e); }
        }
    }
}
