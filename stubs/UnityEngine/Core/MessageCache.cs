// Stand-in for the Unity engine: finds and sends the messages (Awake, Update, OnTriggerEnter, ...) a script declares.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class MessageCache
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();

        public static MethodInfo Find(Type type, string message)
        {
            if (Methods.TryGetValue((type, message), out MethodInfo method))
            {
                return method;
            }

            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name == message && !m.IsAbstract && m.GetParameters().Length <= 1)
                    {
                        method = m;
                        break;
                    }
                }

                if (method != null)
                {
                    break;
                }
            }

            Methods[(type, message)] = method;
            return method;
        }

        public static bool Has(Object target, string message)
        {
            return Find(target.GetType(), message) != null;
        }

        public static object Send(Object target, string message, object argument = null)
        {
            MethodInfo method = Find(target.GetType(), message);
            if (method == null)
            {
                return null;
            }

            try
            {
                object[] args = method.GetParameters().Length == 0 ? null : new[] { argument };
                object result = method.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour mb && message != "StartCoroutine")
                {
                    mb.StartCoroutine(routine);
                }

                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }

            return null;
        }
    }
}
