using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace RenvaVo.SaveSystem
{
    /// <summary>
    /// Marks an object whose ISaveableComponent members the save system keeps. When the game quits,
    /// the members of every such object of the scene are written to save.json under
    /// Application.persistentDataPath. When the scene starts and that file exists, each object
    /// loads its members back in its own Awake, which runs before the other scripts' Awake.
    /// An object is known by its hierarchy path with sibling indices as the scene was built, and
    /// each component by its type name. An object made after the scene started is saved under its
    /// path when the game quits; one made while another object loads its members, as a piece that a
    /// saved tree rebuilds, loads what was saved under its path once that object has loaded. A copy
    /// of a prefab marked to be made again is saved with its prefab and pose, and made again once
    /// the scene has woken. An object of the scene that was gone when the game quit is gone at the
    /// next start.
    /// </summary>
    [DefaultExecutionOrder(-1000)]
    public class SaveableObject : MonoBehaviour
    {
        private const string FileName = "save.json";
        private const string CopyEntry = "$copy";

        private static readonly JsonSerializer Serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            ContractResolver = new FieldContractResolver(),
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            ObjectCreationHandling = ObjectCreationHandling.Replace
        });

        private static List<SaveableObject> s_SceneObjects;
        private static List<SaveableObject> s_LaterObjects;
        private static List<SaveableObject> s_Rebuilt;
        private static Dictionary<string, Dictionary<string, object[]>> s_Save;

        [SerializeField, Tooltip("On a prefab whose copies the game makes while it runs: each copy is made again when the save loads.")]
        private bool _madeAgainOnLoad;

        [SerializeField, HideInInspector]
        private string _prefabKey;

        private string _key;
        private bool _awoken;

        private static string SavePath => Path.Combine(Application.persistentDataPath, FileName);

        private void Awake()
        {
            if (s_SceneObjects == null)
                StartScene();

            _awoken = true;
            if (_key == null)
            {
                s_LaterObjects.Add(this);
                s_Rebuilt?.Add(this);
            }
            else if (s_Save != null && s_Save.TryGetValue(_key, out Dictionary<string, object[]> components))
            {
                if (components != null)
                    Load(components);
                else
                {
                    gameObject.SetActive(false);
                    Destroy(gameObject);
                }
            }
        }

        private static void StartScene()
        {
            s_SceneObjects = new List<SaveableObject>(FindObjectsOfType<SaveableObject>(true));
            s_LaterObjects = new List<SaveableObject>();
            foreach (SaveableObject saveable in s_SceneObjects)
            {
                saveable._key = GetPath(saveable.transform);
                if (saveable._madeAgainOnLoad)
                    saveable._prefabKey = saveable._key;
            }

            s_Save = ReadSave();

            Application.quitting -= SaveScene;
            Application.quitting += SaveScene;
            SceneManager.sceneLoaded -= OnSceneLoaded;
            SceneManager.sceneLoaded += OnSceneLoaded;
            SceneManager.sceneUnloaded -= OnSceneUnloaded;
            SceneManager.sceneUnloaded += OnSceneUnloaded;
        }

        private static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (s_Save == null)
                return;

            foreach (Dictionary<string, object[]> components in s_Save.Values)
            {
                if (components == null || !components.TryGetValue(CopyEntry, out object[] copy))
                    continue;

                SaveableObject prefab = s_SceneObjects.FirstOrDefault(x => x && x._key == (string)copy[0]);
                if (prefab)
                    Instantiate(prefab, (Vector3)copy[1], (Quaternion)copy[2]).Load(components);
            }
        }

        private static void OnSceneUnloaded(Scene scene)
        {
            s_SceneObjects = null;
            s_LaterObjects = null;
            s_Rebuilt = null;
            s_Save = null;
        }

        /// <summary>
        /// For example "Managers[0]/CurrencyManager[2]": each name with its index among its
        /// siblings, or among the scene's roots for the first.
        /// </summary>
        private static string GetPath(Transform transform)
        {
            Transform parent = transform.parent;
            if (parent == null)
            {
                int rootIndex = Array.IndexOf(transform.gameObject.scene.GetRootGameObjects(), transform.gameObject);
                return transform.name + "[" + rootIndex + "]";
            }

            return GetPath(parent) + "/" + transform.name + "[" + transform.GetSiblingIndex() + "]";
        }

        private void Load(Dictionary<string, object[]> components)
        {
            List<SaveableObject> outer = s_Rebuilt;
            s_Rebuilt = new List<SaveableObject>();
            foreach (ISaveableComponent component in GetComponents<ISaveableComponent>())
            {
                if (components.TryGetValue(component.GetType().FullName, out object[] members))
                    component.LoadMembers(members);
            }

            List<SaveableObject> rebuilt = s_Rebuilt;
            s_Rebuilt = outer;
            foreach (SaveableObject saveable in rebuilt)
            {
                if (saveable && s_Save.TryGetValue(GetPath(saveable.transform), out Dictionary<string, object[]> saved))
                    saveable.Load(saved);
            }
        }

        private Dictionary<string, object[]> Save()
        {
            var components = new Dictionary<string, object[]>();
            foreach (ISaveableComponent component in GetComponents<ISaveableComponent>())
                components[component.GetType().FullName] = component.SaveMembers();

            return components;
        }

        /// <summary>
        /// An object that never woke up this session keeps what the last save had for it.
        /// </summary>
        private static void SaveScene()
        {
            if (s_SceneObjects == null)
                return;

            var save = new JObject();
            foreach (SaveableObject saveable in s_SceneObjects.Concat(s_LaterObjects))
            {
                if (!saveable)
                {
                    if (saveable._key != null && saveable._awoken)
                        save[saveable._key] = JValue.CreateNull();

                    continue;
                }

                Dictionary<string, object[]> components = null;
                if (saveable._awoken)
                    components = saveable.Save();
                else
                    s_Save?.TryGetValue(saveable._key, out components);

                if (components == null)
                    continue;

                var entry = new JObject();
                foreach (KeyValuePair<string, object[]> component in components)
                    entry[component.Key] = WriteMembers(component.Value);

                if (saveable._key == null && saveable._prefabKey != null)
                    entry[CopyEntry] = WriteMembers(new object[] { saveable._prefabKey, saveable.transform.position, saveable.transform.rotation });

                save[saveable._key ?? GetPath(saveable.transform)] = entry;
            }

            string path = SavePath;
            try
            {
                Directory.CreateDirectory(Application.persistentDataPath);
                File.WriteAllText(path, save.ToString(Formatting.Indented));
            }
            catch (Exception exception)
            {
                Debug.LogError("Save: the save file " + path + " could not be written: " + exception.Message);
            }
        }

        /// <summary>
        /// Null when there is no save file, or when it cannot be read, which is reported.
        /// </summary>
        private static Dictionary<string, Dictionary<string, object[]>> ReadSave()
        {
            string path = SavePath;
            if (!File.Exists(path))
                return null;

            try
            {
                var save = new Dictionary<string, Dictionary<string, object[]>>();
                foreach (KeyValuePair<string, JToken> entry in JObject.Parse(File.ReadAllText(path)))
                {
                    if (entry.Value.Type == JTokenType.Null)
                    {
                        save[entry.Key] = null;
                        continue;
                    }

                    var components = new Dictionary<string, object[]>();
                    foreach (KeyValuePair<string, JToken> component in (JObject)entry.Value)
                        components[component.Key] = ReadMembers((JArray)component.Value);

                    save[entry.Key] = components;
                }

                return save;
            }
            catch (Exception exception)
            {
                Debug.LogError("Save: the save file " + path + " could not be read, a new game starts: " + exception.Message);
                return null;
            }
        }

        /// <summary>
        /// Each member keeps its type name, so an int comes back as an int and a struct as that
        /// struct.
        /// </summary>
        private static JArray WriteMembers(object[] members)
        {
            var array = new JArray();
            foreach (object member in members ?? Array.Empty<object>())
            {
                if (member == null)
                {
                    array.Add(JValue.CreateNull());
                    continue;
                }

                array.Add(new JObject
                {
                    ["type"] = GetTypeName(member.GetType()),
                    ["value"] = JToken.FromObject(member, Serializer)
                });
            }

            return array;
        }

        private static object[] ReadMembers(JArray array)
        {
            var members = new object[array.Count];
            for (int i = 0; i < members.Length; i++)
            {
                JToken member = array[i];
                if (member.Type == JTokenType.Null)
                    continue;

                Type type = Type.GetType((string)member["type"], true);
                members[i] = member["value"].ToObject(type, Serializer);
            }

            return members;
        }

        private static string GetTypeName(Type type)
        {
            return Regex.Replace(type.AssemblyQualifiedName, @", (Version|Culture|PublicKeyToken)=[^,\]]+", string.Empty);
        }

        /// <summary>
        /// Saves what Unity would serialize: public fields and fields with SerializeField or
        /// SerializeReference, never properties, delegates or engine objects. Objects without a
        /// parameterless constructor are made without one, and the game's own enumerable classes
        /// are saved by their fields.
        /// </summary>
        private sealed class FieldContractResolver : DefaultContractResolver
        {
            private const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

            protected override JsonContract CreateContract(Type objectType)
            {
                if (objectType.IsClass && !objectType.IsArray && objectType.Assembly == typeof(SaveableObject).Assembly && typeof(IEnumerable).IsAssignableFrom(objectType))
                    return CreateObjectContract(objectType);

                return base.CreateContract(objectType);
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                if (!objectType.IsValueType && !objectType.IsAbstract && objectType.GetConstructor(FieldFlags & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) == null)
                {
                    contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                    contract.DefaultCreatorNonPublic = false;
                }

                return contract;
            }

            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                var properties = new List<JsonProperty>();
                for (Type current = type; current != null && current != typeof(object) && current != typeof(ValueType); current = current.BaseType)
                {
                    foreach (FieldInfo field in current.GetFields(FieldFlags))
                    {
                        if (!IsSaved(field))
                            continue;

                        JsonProperty property = CreateProperty(field, memberSerialization);
                        property.Readable = true;
                        property.Writable = true;
                        properties.Add(property);
                    }
                }

                return properties;
            }

            private static bool IsSaved(FieldInfo field)
            {
                return !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute))
                    && (field.IsPublic || field.IsDefined(typeof(SerializeField)) || field.IsDefined(typeof(SerializeReference)))
                    && !typeof(Delegate).IsAssignableFrom(field.FieldType)
                    && !typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType);
            }
        }
    }
}
