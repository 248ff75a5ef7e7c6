// Stand-in for the Unity engine: UnityEvent and UnityAction. Persistent calls (set up in a scene) are copied with their object; runtime listeners are not. An exception thrown by a call or a listener is logged and the others still run.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public sealed class PersistentCall
    {
        public Object Target;
        public string MethodName;
        public Object ObjectArgument;
        public float FloatArgument;
        public string StringArgument;
        public bool BoolArgument;
        public int ArgumentKind;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        /// <summary>Adds a call as a scene would hold it: the target object and the name of its method (and an optional fixed argument).</summary>
        public void AddPersistentCall(Object target, string methodName, object argument = null)
        {
            var call = new PersistentCall { Target = target, MethodName = methodName };
            switch (argument)
            {
                case Object o:
                    call.ObjectArgument = o;
                    call.ArgumentKind = 1;
                    break;
                case float f:
                    call.FloatArgument = f;
                    call.ArgumentKind = 2;
                    break;
                case int i:
                    // An int is kept in the float field, so it only round-trips exactly up to
                    // 2^24: for example, 16777217 is stored as 16777216.0f and comes back as
                    // 16777216. Unity keeps a separate int argument and returns the value
                    // unchanged.
                    call.FloatArgument = i;
                    call.ArgumentKind = 3;
                    break;
                case string s:
                    call.StringArgument = s;
                    call.ArgumentKind = 4;
                    break;
                case bool b:
                    call.BoolArgument = b;
                    call.ArgumentKind = 5;
                    break;
            }

            m_PersistentCalls.Add(call);
        }

        protected void InvokePersistent(object[] dynamicArgs)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                if (!call.Target)
                {
                    continue;
                }

                object[] args;
                switch (call.ArgumentKind)
                {
                    case 1:
                        args = new object[] { call.ObjectArgument };
                        break;
                    case 2:
                        args = new object[] { call.FloatArgument };
                        break;
                    case 3:
                        args = new object[] { (int)call.FloatArgument };
                        break;
                    case 4:
                        args = new object[] { call.StringArgument };
                        break;
                    case 5:
                        args = new object[] { call.BoolArgument };
                        break;
                    default:
                        args = dynamicArgs;
                        break;
                }

                MethodInfo method = FindMethod(call.Target.GetType(), call.MethodName, args.Length);
                if (method == null)
                {
                    Debug.LogError("Missing method " + call.MethodName + " on " + call.Target);
                    continue;
                }

                // Unlike Unity, where an exception from a persistent call propagates and stops the
                // calls after it, this stub logs the exception and goes on to the next call.
                try
                {
                    method.Invoke(call.Target, method.GetParameters().Length == 0 ? null : args);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e);
                }
            }
        }

        /// <summary>
        /// The first method whose name and parameter count match is chosen, and its parameter types
        /// are not checked. Unity matches persistent calls by argument type as well.
        /// </summary>
        private static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (MethodInfo m in type.GetMethods(flags))
            {
                if (m.Name == name && m.GetParameters().Length == argCount)
                {
                    return m;
                }
            }

            PropertyInfo p = type.GetProperty(name, flags);
            return p?.GetSetMethod(true);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] private readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            _listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            _listeners.Remove(call);
        }

        public void RemoveAllListeners()
        {
            _listeners.Clear();
        }

        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (UnityAction listener in _listeners.ToArray())
            {
                try
                {
                    listener?.Invoke();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] private readonly List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();

        /// <summary>
        /// This stub has no RemoveListener or RemoveAllListeners for the one-argument event, unlike
        /// Unity, so a listener added here stays for the life of the event.
        /// </summary>
        public void AddListener(UnityAction<T0> call)
        {
            _listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (UnityAction<T0> listener in _listeners.ToArray())
            {
                try
                {
                    listener?.Invoke(arg0);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
