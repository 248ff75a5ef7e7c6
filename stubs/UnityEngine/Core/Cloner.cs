// Stand-in for the Unity engine: Instantiate as Unity serialization does it (new components, serialized fields copied, references inside the copy remapped).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<Type, FieldInfo[]> FieldCache = new Dictionary<Type, FieldInfo[]>();
        private static readonly Assembly EngineAssembly = typeof(Object).Assembly;

        public static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (!original)
            {
                throw new ArgumentException("Instantiate: no original");
            }

            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                var soMap = new Dictionary<Object, Object> { { so, copy } };
                CopyFields(so, copy, soMap);
                copy.name = so.name + "(Clone)";
                ScriptableObject.Register(copy);
                return copy;
            }

            GameObject source = original is Component component ? component.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(source, map);
            root.name = source.name + "(Clone)";

            Transform rootTransform = root.transform;
            Transform sourceTransform = source.transform;
            if (position.HasValue)
            {
                rootTransform.localPosition = position.Value;
                rootTransform.localRotation = rotation ?? Quaternion.identity;
            }
            else if (worldSpace || parent == null)
            {
                rootTransform.localPosition = sourceTransform.position;
                rootTransform.localRotation = sourceTransform.rotation;
                rootTransform.localScale = sourceTransform.lossyScale;
            }

            foreach (var pair in map.ToArray())
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, pair.Value, map);
                }
            }

            if (parent != null)
            {
                rootTransform.SetParentSilently(parent, position.HasValue || worldSpace);
            }

            if (root.activeInHierarchy)
            {
                EngineLoop.Activate(root);
            }

            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name, source.activeSelf);
            clone.layer = source.layer;
            clone.tag = source.tag;
            map[source] = clone;
            map[source.transform] = clone.transform;
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            clone.transform.localScale = source.transform.localScale;

            foreach (Component c in source.ComponentList)
            {
                if (c is Transform || !c)
                {
                    continue;
                }

                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.AttachComponent(copy);
                map[c] = copy;
            }

            foreach (Transform child in source.transform.Children)
            {
                GameObject childClone = CloneTree(child.gameObject, map);
                childClone.transform.SetParentSilently(clone.transform, false);
            }

            return clone;
        }

        /// <summary>Copies the serialized fields of one object into another of the same type.</summary>
        public static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo field in SerializedFields(from.GetType()))
            {
                field.SetValue(to, CopyValue(field.GetValue(from), map));
            }
        }

        private static FieldInfo[] SerializedFields(Type type)
        {
            if (FieldCache.TryGetValue(type, out FieldInfo[] fields))
            {
                return fields;
            }

            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Object) || t == typeof(Component) || t == typeof(MonoBehaviour))
                {
                    continue;
                }

                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (IsSerialized(f, t.Assembly == EngineAssembly))
                    {
                        list.Add(f);
                    }
                }
            }

            fields = list.ToArray();
            FieldCache[type] = fields;
            return fields;
        }

        private static bool IsSerialized(FieldInfo f, bool engineType)
        {
            if (f.IsStatic || f.IsLiteral || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType))
            {
                return false;
            }

            if (engineType)
            {
                return true;
            }

            if (f.IsInitOnly)
            {
                return false;
            }

            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
            {
                return false;
            }

            return IsSerializableType(f.FieldType);
        }

        private static bool IsSerializableType(Type type)
        {
            // Jagged arrays and nested lists pass here through the recursion, so int[][] or
            // List<List<int>> fields get copied. Unity's serializer supports neither kind and does
            // not carry them into the clone.
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && IsSerializableType(type.GetElementType());
            }

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializableType(type.GetGenericArguments()[0]);
            }

            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }

            if (type.Assembly == EngineAssembly && !type.IsInterface)
            {
                return true;
            }

            if (type.IsInterface || type.IsAbstract && !typeof(Object).IsAssignableFrom(type))
            {
                return false;
            }

            // Any [Serializable] type passes here, so decimal or DateTime fields are copied.
            // Unity's serializer supports neither type and does not copy them.
            return type.IsSerializable || type.GetCustomAttribute<SerializableAttribute>() != null;
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object obj:
                    return obj && map.TryGetValue(obj, out Object mapped) ? mapped : obj;
                case string _:
                    return value;
                case Array array:
                {
                    var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                    {
                        copy.SetValue(CopyValue(array.GetValue(i), map), i);
                    }

                    return copy;
                }
            }

            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum)
            {
                return value;
            }

            if (value is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map));
                }

                return copy;
            }

            if (type.IsValueType)
            {
                object boxed = value;
                CopyFieldsInPlace(value, boxed, map);
                return boxed;
            }

            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
            {
                return value;
            }

            object instance = Activator.CreateInstance(type, true);
            CopyFields(value, instance, map);
            return instance;
        }

        private static void CopyFieldsInPlace(object from, object boxedTo, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo field in SerializedFields(from.GetType()))
            {
                object v = field.GetValue(from);
                if (v != null && !v.GetType().IsPrimitive)
                {
                    field.SetValue(boxedTo, CopyValue(v, map));
                }
            }
        }
    }
}
