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

        /// <summary>Makes an instance of a serialized class nested in the owner's type, such as a private data row.</summary>
        public static object NewNested(Type owner, string typeName, params (string field, object value)[] fields)
        {
            Type type = owner.GetNestedType(typeName, Flags);
            object instance = Activator.CreateInstance(type, true);
            foreach (var (field, value) in fields)
            {
                Set(instance, field, value);
            }

            return instance;
        }

        /// <summary>Adds rows to a serialized list field.</summary>
        public static void AddTo(object target, string field, params object[] items)
        {
            var list = (System.Collections.IList)Get(target, field);
            foreach (object item in items)
            {
                list.Add(item);
            }
        }

        public static object Get(object target, string field)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, Flags | BindingFlags.DeclaredOnly);
                if (info != null)
                {
                    return info.GetValue(target);
                }
            }

            throw new MissingFieldException(target.GetType().Name, field);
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
