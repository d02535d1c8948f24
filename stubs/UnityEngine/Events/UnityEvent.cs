// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent with runtime listeners and the persistent calls of prefab data, run first as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string method;
        public object argument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        protected readonly List<Delegate> calls = new List<Delegate>();
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        internal void AddPersistentCall(Object target, string method, object argument) => m_PersistentCalls.Add(new PersistentCall { target = target, method = method, argument = argument });

        // A call without an argument of its own takes the event's, when its method has a parameter.
        protected void InvokePersistent(object dynamicArgument)
        {
            foreach (var call in m_PersistentCalls.ToArray())
            {
                var arg = call.argument ?? dynamicArgument;
                var methods = call.target ? call.target.GetType().GetMethods().Where(m => m.Name == call.method).ToArray() : new System.Reflection.MethodInfo[0];
                // Matches by name and parameter count only and converts the argument to fit,
                // whereas Unity binds each persistent call to the exact method signature it
                // stores.
                var found = methods.FirstOrDefault(m => m.GetParameters().Length == (arg == null ? 0 : 1)) ?? methods.FirstOrDefault(m => m.GetParameters().Length == 0);
                var type = found?.GetParameters().FirstOrDefault()?.ParameterType;
                if (found != null)
                {
                    Messages.Call(call.target, found, type == null ? null : type.IsEnum ? Enum.ToObject(type, arg) : type.IsInstanceOfType(arg) ? arg : System.Convert.ChangeType(arg, type));
                }
            }
        }

        public void RemoveAllListeners()
        {
            calls.Clear();
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => calls.Add(call);

        public void Invoke()
        {
            InvokePersistent(null);
            foreach (UnityAction call in calls.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => calls.Add(call);

        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            foreach (UnityAction<T0> call in calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}
