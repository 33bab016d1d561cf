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
            Object asset = Load(InPath, typeof(T));
            return asset as T;
        }

        public static Object Load(string InPath) { return Load(InPath, typeof(Object)); }

        public static Object Load(string InPath, Type InType)
        {
            bool wantsView = InType == typeof(Object) || InType == typeof(GameObject) || typeof(Component).IsAssignableFrom(InType);
            string key = (wantsView ? "view:" : InType.FullName + ":") + InPath;
            Object asset;
            if (!cache.TryGetValue(key, out asset) || !Object.IsAlive(asset))
            {
                string file = Path.Combine(Application.DataFolder, "Resources", InPath + ".json");
                if (!File.Exists(file)) return null;
                JToken json = JToken.Parse(File.ReadAllText(file));
                asset = wantsView ? ViewLoader.Build((JObject)json, InPath) : AssetFactory.Create(InType, Path.GetFileName(InPath), json);
                cache[key] = asset;
            }
            if (asset is GameObject view && typeof(Component).IsAssignableFrom(InType)) return view.GetComponent(InType);
            return asset;
        }

        // Drops the asset from the cache; a later Load reads it again.
        public static void UnloadAsset(Object InAsset)
        {
            foreach (var pair in new List<KeyValuePair<string, Object>>(cache))
            {
                if (ReferenceEquals(pair.Value, InAsset)) cache.Remove(pair.Key);
            }
        }

        internal static void ClearCache() { cache.Clear(); }
    }

    // Builds plain assets from a name and JSON: a ScriptableObject from its fields, a blank sprite,
    // texture or animation clip named by the key, an audio clip with its "length" (default 1).
    internal static class AssetFactory
    {
        internal static Object Create(Type InType, string InName, JToken InJson)
        {
            Object asset;
            if (typeof(ScriptableObject).IsAssignableFrom(InType))
            {
                ScriptableObject so = ScriptableObject.CreateInstance(InType);
                if (InJson is JObject fields)
                {
                    foreach (var pair in fields) ViewLoader.SetMember(so, pair.Key, pair.Value, null, InName);
                }
                asset = so;
            }
            else if (InType == typeof(AudioClip))
            {
                JToken length = (InJson as JObject)?["length"];
                asset = new AudioClip(InName, length != null ? (float)length : 1f);
            }
            else if (InType == typeof(Sprite) || InType == typeof(Object))
            {
                asset = new Sprite(InName);
            }
            else if (InType == typeof(Texture2D) || InType == typeof(Texture))
            {
                asset = new Texture2D(2, 2);
            }
            else if (InType == typeof(AnimationClip))
            {
                JToken length = (InJson as JObject)?["length"];
                asset = new AnimationClip { length = length != null ? (float)length : 1f };
            }
            else if (InType == typeof(Font))
            {
                asset = new Font();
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

    // Reads a view file: name, active, pos, size, scale, tag, components (type + members), children.
    // Members are applied once the tree is built, so a reference holds a path inside the view.
    internal static class ViewLoader
    {
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static GameObject Build(JObject InJson, string InPath)
        {
            List<Action<GameObject>> pending = new List<Action<GameObject>>();
            GameObject root = BuildNode(InJson, null, pending, InPath);
            foreach (Action<GameObject> assign in pending) assign(root);
            return root;
        }

        private static GameObject BuildNode(JObject InJson, Transform InParent, List<Action<GameObject>> InPending, string InPath)
        {
            GameObject go = new GameObject((string)InJson["name"] ?? "GameObject", false);
            if (InParent != null) go.transform.SetParentInternal(InParent, false);
            go.m_Active = (bool?)InJson["active"] ?? true;
            RectTransform rt = (RectTransform)go.transform;
            if (InJson["pos"] != null) rt.localPosition = (Vector3)Convert(InJson["pos"], typeof(Vector3), null, InPath);
            if (InJson["size"] != null) rt.sizeDelta = (Vector2)Convert(InJson["size"], typeof(Vector2), null, InPath);
            if (InJson["scale"] != null) rt.localScale = (Vector3)Convert(InJson["scale"], typeof(Vector3), null, InPath);
            if (InJson["tag"] != null) go.tag = (string)InJson["tag"];
            foreach (JObject entry in (InJson["components"] as JArray ?? new JArray()))
            {
                Type type = FindType((string)entry["type"]);
                if (type == null)
                {
                    Debug.LogWarning("[Resources] " + InPath + ": no component type " + entry["type"]);
                    continue;
                }
                Component component = typeof(Transform).IsAssignableFrom(type) ? go.transform : go.AddComponentInternal(type);
                foreach (var pair in entry)
                {
                    if (pair.Key == "type") continue;
                    string key = pair.Key;
                    JToken value = pair.Value;
                    InPending.Add(root => SetMember(component, key, value, root, InPath));
                }
            }
            foreach (JObject child in (InJson["children"] as JArray ?? new JArray())) BuildNode(child, go.transform, InPending, InPath);
            return go;
        }

        // Full name first, then the simple name; only Component types.
        private static Type FindType(string InName)
        {
            Type found;
            if (InName == null) return null;
            if (types.TryGetValue(InName, out found)) return found;
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (Assembly assembly in assemblies)
            {
                found = assembly.GetType(InName);
                if (found != null && typeof(Component).IsAssignableFrom(found)) break;
                found = null;
            }
            for (int i = 0; found == null && i < assemblies.Length; i++)
            {
                Type[] all;
                try
                {
                    all = assemblies[i].GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    all = e.Types;
                }
                foreach (Type type in all)
                {
                    if (type != null && type.Name == InName && typeof(Component).IsAssignableFrom(type)) { found = type; break; }
                }
            }
            if (found != null) types[InName] = found;
            return found;
        }

        // A field (public or [SerializeField], base classes too) or a settable property.
        internal static void SetMember(object InTarget, string InName, JToken InValue, GameObject InRoot, string InPath)
        {
            if (InTarget is UI.Toggle && InName == "onClick") InName = "onValueChanged";
            for (Type t = InTarget.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                FieldInfo field = t.GetField(InName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (field != null && (field.IsPublic || field.IsDefined(typeof(SerializeField), true)))
                {
                    field.SetValue(InTarget, Convert(InValue, field.FieldType, InRoot, InPath, field.GetValue(InTarget)));
                    return;
                }
            }
            PropertyInfo property = InTarget.GetType().GetProperty(InName, BindingFlags.Instance | BindingFlags.Public);
            if (property != null && property.GetSetMethod() != null)
            {
                property.SetValue(InTarget, Convert(InValue, property.PropertyType, InRoot, InPath, property.GetValue(InTarget)));
                return;
            }
            Debug.LogWarning("[Resources] " + InPath + ": " + InTarget.GetType().Name + " has no field or property " + InName);
        }

        private static GameObject FindPath(GameObject InRoot, string InPath, string InFile)
        {
            Transform found = InRoot == null ? null : InPath == string.Empty ? InRoot.transform : InRoot.transform.Find(InPath);
            if (found == null) Debug.LogWarning("[Resources] " + InFile + ": no object at path \"" + InPath + "\"");
            return found != null ? found.gameObject : null;
        }

        private static float[] Floats(JToken InValue)
        {
            return InValue.ToObject<float[]>();
        }

        internal static object Convert(JToken InValue, Type InType, GameObject InRoot, string InPath, object InCurrent = null)
        {
            if (InValue == null || InValue.Type == JTokenType.Null) return InType.IsValueType ? Activator.CreateInstance(InType) : null;
            if (InType == typeof(GameObject)) return FindPath(InRoot, (string)InValue, InPath);
            if (typeof(Component).IsAssignableFrom(InType))
            {
                GameObject go = FindPath(InRoot, (string)InValue, InPath);
                Component c = go != null ? go.GetComponent(InType) : null;
                if (go != null && c == null) Debug.LogWarning("[Resources] " + InPath + ": no " + InType.Name + " at \"" + InValue + "\"");
                return c;
            }
            if (typeof(Object).IsAssignableFrom(InType))
            {
                return InValue.Type == JTokenType.String ? AssetFactory.Create(InType, (string)InValue, null)
                    : AssetFactory.Create(InType, (string)InValue["name"] ?? string.Empty, InValue);
            }
            if (typeof(UnityEventBase).IsAssignableFrom(InType))
            {
                UnityEventBase ev = InCurrent as UnityEventBase ?? (UnityEventBase)Activator.CreateInstance(InType, true);
                foreach (JObject call in (JArray)InValue)
                {
                    GameObject target = FindPath(InRoot, (string)call["target"] ?? string.Empty, InPath);
                    string componentName = (string)call["component"];
                    Object targetObject = componentName == null ? target : target?.GetComponent(FindType(componentName) ?? typeof(void));
                    if (targetObject == null) Debug.LogWarning("[Resources] " + InPath + ": no call target " + call["target"] + " " + componentName);
                    ev.m_PersistentCalls.Add(new PersistentCall { Target = targetObject, MethodName = (string)call["method"], HasArgument = call["arg"] != null, Argument = (call["arg"] as JValue)?.Value });
                }
                return ev;
            }
            if (InType == typeof(Vector2)) { float[] f = Floats(InValue); return new Vector2(f[0], f[1]); }
            if (InType == typeof(Vector3)) { float[] f = Floats(InValue); return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0f); }
            if (InType == typeof(Quaternion)) { float[] f = Floats(InValue); return f.Length == 4 ? new Quaternion(f[0], f[1], f[2], f[3]) : Quaternion.Euler(f[0], f[1], f[2]); }
            if (InType == typeof(Rect)) { float[] f = Floats(InValue); return new Rect(f[0], f[1], f[2], f[3]); }
            if (InType == typeof(Color))
            {
                Color color;
                if (InValue.Type == JTokenType.String) return ColorUtility.TryParseHtmlString((string)InValue, out color) ? color : Color.white;
                float[] f = Floats(InValue);
                return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1f);
            }
            if (InType.IsEnum) return InValue.Type == JTokenType.String ? Enum.Parse(InType, (string)InValue, true) : Enum.ToObject(InType, (int)InValue);
            if (InType.IsArray)
            {
                JArray items = (JArray)InValue;
                Array array = Array.CreateInstance(InType.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(Convert(items[i], InType.GetElementType(), InRoot, InPath), i);
                return array;
            }
            if (InType.IsGenericType && InType.GetGenericTypeDefinition() == typeof(List<>))
            {
                System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(InType);
                foreach (JToken item in (JArray)InValue) list.Add(Convert(item, InType.GetGenericArguments()[0], InRoot, InPath));
                return list;
            }
            if (Cloner.IsSerializableClass(InType) && InValue is JObject fields)
            {
                object instance = Cloner.NewInstance(InType);
                foreach (var pair in fields) SetMember(instance, pair.Key, pair.Value, InRoot, InPath);
                return instance;
            }
            return InValue.ToObject(InType);
        }
    }
}
