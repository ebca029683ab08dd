// Part of the engine stand-in: finds and calls MonoBehaviour messages (Awake, Update,
// SendMessage targets...) by name through reflection, whatever their visibility.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> cache =
            new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
            MethodInfo found;
            if (cache.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract)
                    {
                        found = m;
                        break;
                    }
                }
            }
            cache[key] = found;
            return found;
        }

        /// <summary>Calls a message that takes no argument; returns what it returned.</summary>
        internal static object Call(Component target, string name)
        {
            if (!(target is MonoBehaviour)) return null;
            MethodInfo method = Find(target.GetType(), name);
            if (method == null || method.GetParameters().Length != 0) return null;
            return Invoke(target, method, null);
        }

        /// <summary>Calls a message with its argument, or without when it takes none; false when there is none.</summary>
        internal static bool Send(Component target, string name, object value)
        {
            MethodInfo method = Find(target.GetType(), name);
            if (method == null) return false;
            Invoke(target, method, method.GetParameters().Length == 1 ? new object[] { value } : null);
            return true;
        }

        private static object Invoke(Component target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (Exception e)
            {
                Engine.Report(e);
                return null;
            }
        }
    }
}
