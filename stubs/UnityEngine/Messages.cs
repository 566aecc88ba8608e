// Stand-in for the Unity engine: message dispatch by method name (lifecycle messages, SendMessage,
// BroadcastMessage, Invoke). Private methods are found too, as the engine finds them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<(Type, string), MethodInfo[]> s_Cache = new Dictionary<(Type, string), MethodInfo[]>();

        static MethodInfo[] Find(Type type, string name)
        {
            if (s_Cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) list.Add(m);
                }
                if (list.Count > 0) break;    // the most derived declaration wins
            }
            found = list.ToArray();
            s_Cache[(type, name)] = found;
            return found;
        }

        // Calls target.name(arg). Returns false when no method of that name exists.
        internal static bool Call(object target, string name, object arg, bool hasArg)
        {
            MethodInfo[] methods = Find(target.GetType(), name);
            if (methods.Length == 0) return false;
            MethodInfo chosen = null;
            foreach (MethodInfo m in methods)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && hasArg && Fits(ps[0].ParameterType, arg)) { chosen = m; break; }
                if (ps.Length == 0 && chosen == null) chosen = m;
            }
            if (chosen == null)
            {
                MethodInfo m = methods[0];
                string wanted = m.GetParameters()[0].ParameterType.Name;
                Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + "\n" +
                    (hasArg ? "Calling function " + name + " with a parameter of type " + (arg?.GetType().Name ?? "null") + " but the function requires " + wanted + "."
                            : "Calling function " + name + " with no parameters but the function requires 1."));
                return true;
            }
            try
            {
                chosen.Invoke(target, chosen.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return true;
        }

        static bool Fits(Type parameterType, object arg)
        {
            if (arg == null) return !parameterType.IsValueType;
            return parameterType.IsInstanceOfType(arg);
        }

        internal static void Send(GameObject go, string name, object arg, SendMessageOptions options, bool broadcast)
        {
            bool received = false;
            var targets = new List<GameObject>();
            if (broadcast) Collect(go.transform, targets); else if (go.activeInHierarchy) targets.Add(go);
            foreach (GameObject target in targets)
            {
                foreach (Component c in target.m_Components.ToArray())
                {
                    if (c is MonoBehaviour && !c.m_Destroyed && Call(c, name, arg, arg != null)) received = true;
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError((broadcast ? "BroadcastMessage " : "SendMessage ") + name + " has no receiver!");
            }
        }

        static void Collect(Transform t, List<GameObject> into)
        {
            if (!t.gameObject.activeInHierarchy) return;
            into.Add(t.gameObject);
            foreach (Transform child in t.m_Children.ToArray()) Collect(child, into);
        }
    }
}
