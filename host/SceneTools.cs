using System;
using System.Reflection;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// What the editor does when it builds a scene: makes named objects under parents and sets
    /// the serialized fields that the inspector would show.
    /// </summary>
    public static class SceneTools
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static GameObject NewObject(string name, Transform parent = null)
        {
            var go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }

            return go;
        }

        public static T Set<T>(T target, string field, object value)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, Flags | BindingFlags.DeclaredOnly)
                    ?? type.GetField("<" + field + ">k__BackingField", Flags | BindingFlags.DeclaredOnly);
                if (info != null)
                {
                    info.SetValue(target, value);
                    return target;
                }
            }

            throw new MissingFieldException(target.GetType().Name, field);
        }
    }
}
