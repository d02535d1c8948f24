// Stand-in for Unity's message dispatch: script methods found by name, public or not, inherited too.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string, Type), MethodInfo> cache = new Dictionary<(Type, string, Type), MethodInfo>();

        // A method taking the argument's type when there is an argument, else one taking no parameters.
        internal static MethodInfo Find(Type type, string name, object arg)
        {
            var key = (type, name, arg?.GetType());
            if (!cache.TryGetValue(key, out var found))
            {
                for (var t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                {
                    var methods = t.GetMethods(Flags).Where(m => m.Name == name && !m.IsGenericMethodDefinition).ToArray();
                    found = (arg == null ? null : methods.FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)))
                        ?? methods.FirstOrDefault(m => m.GetParameters().Length == 0);
                }
                cache[key] = found;
            }
            return found;
        }

        internal static object Call(Object target, MethodInfo method, object arg)
        {
            try
            {
                return method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        /// <summary>
        /// When no method matches, Send returns without logging anything; Unity's SendMessage with
        /// its default options logs an error for a missing receiver instead.
        /// </summary>
        internal static void Send(Component target, string name, object arg)
        {
            var method = Find(target.GetType(), name, arg);
            if (method != null)
            {
                Call(target, method, arg);
            }
        }
    }
}
