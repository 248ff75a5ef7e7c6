// Stand-in for the Unity engine: ScriptableObject, a data asset that lives outside the scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        internal static readonly List<ScriptableObject> Live = new List<ScriptableObject>();

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            var instance = (ScriptableObject)Activator.CreateInstance(type, true);
            instance.name = "";
            Register(instance);
            return instance;
        }

        internal static void Register(ScriptableObject instance)
        {
            Live.Add(instance);
            MessageCache.Send(instance, "Awake");
            MessageCache.Send(instance, "OnEnable");
        }
    }
}
