// Stand-in for the Unity engine's Instantiate (UnityEngine internals); plain, written from what src/ calls.
// Copies a GameObject tree with its serialized fields; references inside the tree point into the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Instantiate(Object InOriginal, Transform InParent, bool InWorldStays, Vector3? InPosition, Quaternion? InRotation)
        {
            if (!Object.IsAlive(InOriginal)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = InOriginal as GameObject ?? (InOriginal as Component)?.gameObject;
            if (source == null)
            {
                Object asset = InOriginal is ScriptableObject ? ScriptableObject.CreateInstance(InOriginal.GetType()) : InOriginal.CloneAsset();
                if (asset is ScriptableObject) CopyFields(InOriginal, asset, null, typeof(ScriptableObject));
                asset.name = InOriginal.name + "(Clone)";
                return asset;
            }

            var map = new Dictionary<object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, typeof(Component));
            }
            copy.name = source.name + "(Clone)";
            foreach (GameObject go in Engine.Subtree(copy)) go.m_InScene = true;

            Transform t = copy.transform;
            if (InParent != null)
            {
                t.SetParentInternal(InParent, false);
                if (InWorldStays && InPosition == null)
                {
                    t.position = source.transform.position;
                    t.rotation = source.transform.rotation;
                }
            }
            else
            {
                Engine.Roots.Add(copy);
                if (InPosition == null && source.transform.m_Parent != null)
                {
                    t.position = source.transform.position;
                    t.rotation = source.transform.rotation;
                }
            }
            if (InPosition != null) t.position = InPosition.Value;
            if (InRotation != null) t.rotation = InRotation.Value;

            Engine.Refresh(copy);
            return InOriginal is Component ? map[InOriginal] : copy;
        }

        private static GameObject CopyTree(GameObject InSource, Dictionary<object, Object> InMap)
        {
            GameObject copy = new GameObject(InSource.name, false);
            copy.tag = InSource.tag;
            copy.layer = InSource.layer;
            copy.m_Active = InSource.m_Active;
            RectTransform from = (RectTransform)InSource.transform, to = (RectTransform)copy.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            to.sizeDelta = from.sizeDelta;
            to.pivot = from.pivot;
            to.anchorMin = from.anchorMin;
            to.anchorMax = from.anchorMax;
            InMap[InSource] = copy;
            InMap[from] = to;
            foreach (Component c in InSource.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                InMap[c] = copy.AddComponentInternal(c.GetType());
            }
            foreach (Transform child in from.m_Children)
            {
                GameObject childCopy = CopyTree(child.gameObject, InMap);
                childCopy.transform.m_Parent = to;
                to.m_Children.Add(childCopy.transform);
            }
            return copy;
        }

        // Unity's serialization rule: public or [SerializeField], not static/readonly/[NonSerialized].
        internal static bool IsSerialized(FieldInfo InField)
        {
            if (InField.IsStatic || InField.IsInitOnly || InField.IsLiteral || InField.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (typeof(Delegate).IsAssignableFrom(InField.FieldType)) return false;
            return InField.IsPublic || InField.IsDefined(typeof(SerializeField), true);
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type InType, Type InStop)
        {
            for (Type t = InType; t != null && t != InStop && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f)) yield return f;
                }
            }
        }

        private static void CopyFields(object InFrom, object InTo, Dictionary<object, Object> InMap, Type InStop)
        {
            foreach (FieldInfo f in SerializedFields(InFrom.GetType(), InStop))
            {
                object value;
                if (TryCopyValue(f.GetValue(InFrom), f.FieldType, InMap, out value)) f.SetValue(InTo, value);
            }
        }

        private static bool TryCopyValue(object InValue, Type InType, Dictionary<object, Object> InMap, out object OutValue)
        {
            OutValue = InValue;
            if (InValue == null || InValue is string || InType.IsValueType || InValue.GetType().IsValueType) return true;
            if (InValue is Object obj)
            {
                Object mapped;
                if (InMap != null && InMap.TryGetValue(obj, out mapped)) OutValue = mapped;
                return true;
            }
            if (InValue is UnityEventBase ev)
            {
                OutValue = ev.CloneWith(target => InMap != null && InMap.TryGetValue(target, out Object mapped) ? mapped : target);
                return true;
            }
            Type type = InValue.GetType();
            if (type.IsArray)
            {
                Array from = (Array)InValue;
                Array to = Array.CreateInstance(type.GetElementType(), from.Length);
                for (int i = 0; i < from.Length; i++)
                {
                    object item;
                    if (TryCopyValue(from.GetValue(i), type.GetElementType(), InMap, out item)) to.SetValue(item, i);
                }
                OutValue = to;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList to = (IList)Activator.CreateInstance(type);
                foreach (object element in (IList)InValue)
                {
                    object item;
                    TryCopyValue(element, type.GetGenericArguments()[0], InMap, out item);
                    to.Add(item);
                }
                OutValue = to;
                return true;
            }
            if (IsSerializableClass(type))
            {
                object to = NewInstance(type);
                CopyFields(InValue, to, InMap, null);
                OutValue = to;
                return true;
            }
            return false;
        }

        internal static object NewInstance(Type InType)
        {
            return InType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(InType, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(InType);
        }

        internal static bool IsSerializableClass(Type InType)
        {
            return InType.IsClass && InType.IsDefined(typeof(SerializableAttribute), false) && !InType.IsGenericType
                && !typeof(Delegate).IsAssignableFrom(InType)
                && (InType.Namespace == null || !InType.Namespace.StartsWith("System"));
        }
    }
}
