// Stand-in for the Unity engine's Resources (UnityEngine); plain, written from what src/ calls.
// A view (prefab) is Resources/<path>.json, one object tree; it is built once, outside the scene, and
// Instantiate makes live copies. Other assets are <path>.json too (see AssetFactory).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static T Load<T>(string InPath) where T : Object
        {
            string key = typeof(T).FullName + ":" + InPath;
            Object asset;
            if (!cache.TryGetValue(key, out asset) || !Object.IsAlive(asset))
            {
                string file = Path.Combine(Application.DataFolder, "Resources", InPath + ".json");
                if (!File.Exists(file)) return null;
                JToken json = JToken.Parse(File.ReadAllText(file));
                asset = typeof(T) == typeof(GameObject) ? ViewLoader.Build((JObject)json) : AssetFactory.Create(typeof(T), Path.GetFileName(InPath), json);
                cache[key] = asset;
            }
            return (T)asset;
        }

        // Drops the asset from the cache; a later Load reads it again.
        public static void UnloadAsset(Object InAsset)
        {
            foreach (var pair in new List<KeyValuePair<string, Object>>(cache))
            {
                // Any object, a GameObject included, is just dropped from the cache, whereas
                // Unity's UnloadAsset accepts only individual assets and rejects GameObjects and
                // components.
                if (ReferenceEquals(pair.Value, InAsset)) cache.Remove(pair.Key);
            }
        }

        internal static void ClearCache() { cache.Clear(); }
    }

    // Builds plain assets from a name and JSON: a ScriptableObject from its fields, a blank sprite named by
    // the key, an audio or animation clip with its "length" (default 1), a sprite atlas with its "sprites".
    internal static class AssetFactory
    {
        internal static Object Create(Type InType, string InName, JToken InJson)
        {
            Object asset;
            float length = (float?)(InJson as JObject)?["length"] ?? 1f;
            if (typeof(ScriptableObject).IsAssignableFrom(InType))
            {
                // No Awake or OnEnable runs on the loaded ScriptableObject, unlike Unity, which
                // calls OnEnable when such an asset is loaded.
                asset = (Object)Activator.CreateInstance(InType, true);
                foreach (var pair in (JObject)InJson) ViewLoader.SetMember(asset, pair.Key, pair.Value, null);
            }
            else if (InType == typeof(AudioClip))
            {
                asset = new AudioClip(InName, length);
            }
            else if (InType == typeof(Sprite))
            {
                asset = new Sprite(InName);
            }
            else if (InType == typeof(AnimationClip))
            {
                asset = new AnimationClip { length = length };
            }
            else if (InType == typeof(U2D.SpriteAtlas))
            {
                asset = new U2D.SpriteAtlas((InJson as JObject)?["sprites"]?.ToObject<string[]>());
            }
            else
            {
                return null;
            }
            asset.name = InName;
            return asset;
        }
    }

    // Reads a view file: name, active, pos, size, scale, components (type + members), children.
    // Members are applied once the tree is built, so a reference holds a path inside the view.
    internal static class ViewLoader
    {
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static GameObject Build(JObject InJson)
        {
            List<Action<GameObject>> pending = new List<Action<GameObject>>();
            GameObject root = BuildNode(InJson, null, pending);
            foreach (Action<GameObject> assign in pending) assign(root);
            return root;
        }

        private static GameObject BuildNode(JObject InJson, Transform InParent, List<Action<GameObject>> InPending)
        {
            GameObject go = new GameObject((string)InJson["name"], false);
            if (InParent != null) go.transform.SetParentInternal(InParent);
            go.m_Active = (bool?)InJson["active"] ?? true;
            RectTransform rt = (RectTransform)go.transform;
            if (InJson["pos"] != null) rt.localPosition = (Vector3)Convert(InJson["pos"], typeof(Vector3), null);
            if (InJson["size"] != null) rt.sizeDelta = (Vector2)Convert(InJson["size"], typeof(Vector2), null);
            if (InJson["scale"] != null) rt.localScale = (Vector3)Convert(InJson["scale"], typeof(Vector3), null);
            foreach (JObject entry in (InJson["components"] as JArray ?? new JArray()))
            {
                Type type = FindType((string)entry["type"]);
                Component component = typeof(Transform).IsAssignableFrom(type) ? go.transform : go.AddComponentInternal(type);
                foreach (var pair in entry)
                {
                    if (pair.Key == "type") continue;
                    string key = pair.Key;
                    JToken value = pair.Value;
                    InPending.Add(root => SetMember(component, key, value, root));
                }
            }
            foreach (JObject child in (InJson["children"] as JArray ?? new JArray())) BuildNode(child, go.transform, InPending);
            return go;
        }

        // A Component type by full name, else by simple name.
        private static Type FindType(string InName)
        {
            Type found;
            if (types.TryGetValue(InName, out found)) return found;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try
                {
                    all = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    all = e.Types;
                }
                foreach (Type type in all)
                {
                    if (type == null || !typeof(Component).IsAssignableFrom(type)) continue;
                    if (type.FullName == InName) return types[InName] = type;
                    if (type.Name == InName) found = type;
                }
            }
            return types[InName] = found;
        }

        // A field (public, or private with its value serialized) or a settable property.
        internal static void SetMember(object InTarget, string InName, JToken InValue, GameObject InRoot)
        {
            // Every private field is filled, whether or not it has SerializeField, while Unity
            // fills only public fields and private ones marked SerializeField.
            FieldInfo field = InTarget.GetType().GetField(InName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (field != null)
            {
                field.SetValue(InTarget, Convert(InValue, field.FieldType, InRoot, field.GetValue(InTarget)));
                return;
            }
            // A public settable property is filled too, which Unity's serializer never does, since
            // it reads fields only.
            PropertyInfo property = InTarget.GetType().GetProperty(InName);
            property.SetValue(InTarget, Convert(InValue, property.PropertyType, InRoot, property.GetValue(InTarget)));
        }

        private static GameObject FindObject(GameObject InRoot, string InPath)
        {
            return InPath == string.Empty ? InRoot : InRoot.transform.Find(InPath).gameObject;
        }

        internal static object Convert(JToken InValue, Type InType, GameObject InRoot, object InCurrent = null)
        {
            if (InType == typeof(GameObject)) return FindObject(InRoot, (string)InValue);
            if (typeof(Component).IsAssignableFrom(InType)) return FindObject(InRoot, (string)InValue).GetComponent(InType);
            if (typeof(Object).IsAssignableFrom(InType))
            {
                // Each asset reference builds a new object rather than reading the named file, so
                // two members naming one asset hold separate objects, unlike Unity's shared asset
                // references.
                return InValue.Type == JTokenType.String ? AssetFactory.Create(InType, (string)InValue, null)
                    : AssetFactory.Create(InType, (string)InValue["name"], InValue);
            }
            if (InCurrent is UnityEventBase ev)
            {
                foreach (JObject call in (JArray)InValue)
                {
                    Object target = FindObject(InRoot, (string)call["target"]).GetComponent(FindType((string)call["component"]));
                    ev.m_PersistentCalls.Add(new PersistentCall { Target = target, MethodName = (string)call["method"], HasArgument = call["arg"] != null, Argument = (call["arg"] as JValue)?.Value });
                }
                return ev;
            }
            if (InType == typeof(Vector2)) { float[] f = InValue.ToObject<float[]>(); return new Vector2(f[0], f[1]); }
            if (InType == typeof(Vector3)) { float[] f = InValue.ToObject<float[]>(); return new Vector3(f[0], f[1], f[2]); }
            if (InType == typeof(Color)) { float[] f = InValue.ToObject<float[]>(); return new Color(f[0], f[1], f[2], f[3]); }
            if (InType.IsEnum) return Enum.Parse(InType, (string)InValue);
            if (InType.IsArray)
            {
                JArray items = (JArray)InValue;
                Array array = Array.CreateInstance(InType.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(Convert(items[i], InType.GetElementType(), InRoot), i);
                return array;
            }
            if (InType.IsGenericType && InType.GetGenericTypeDefinition() == typeof(List<>))
            {
                System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(InType);
                foreach (JToken item in (JArray)InValue) list.Add(Convert(item, InType.GetGenericArguments()[0], InRoot));
                return list;
            }
            // A [Serializable] class, from its fields (made without a constructor when it has no plain one).
            if (InValue is JObject fields)
            {
                object instance = InType.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(InType)
                    : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(InType);
                foreach (var pair in fields) SetMember(instance, pair.Key, pair.Value, InRoot);
                return instance;
            }
            return InValue.ToObject(InType);
        }
    }
}
