// Stand-in for the Unity engine's Instantiate (UnityEngine internals); plain, written from what src/ calls.
// Copies a GameObject tree with its serialized fields; references inside the tree point into the copy.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static GameObject Instantiate(GameObject InSource, Transform InParent)
        {
            if (!Object.IsAlive(InSource)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(InSource, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            }
            copy.name = InSource.name + "(Clone)";
            foreach (GameObject go in Engine.Subtree(copy)) go.m_InScene = true;
            if (InParent != null) copy.transform.SetParentInternal(InParent);
            else Engine.Roots.Add(copy);
            Engine.Refresh(copy);
            return copy;
        }

        private static GameObject CopyTree(GameObject InSource, Dictionary<Object, Object> InMap)
        {
            GameObject copy = new GameObject(InSource.name, false);
            copy.m_Active = InSource.m_Active;
            RectTransform from = (RectTransform)InSource.transform, to = (RectTransform)copy.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            to.sizeDelta = from.sizeDelta;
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
        private static void CopyFields(object InFrom, object InTo, Dictionary<Object, Object> InMap)
        {
            for (Type t = InFrom.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    object value;
                    if (TryCopyValue(f.GetValue(InFrom), InMap, out value)) f.SetValue(InTo, value);
                }
            }
        }

        // Values, strings and references are copied (references into the tree remapped); events keep
        // their persistent calls; arrays item by item; anything else is not serialized.
        private static bool TryCopyValue(object InValue, Dictionary<Object, Object> InMap, out object OutValue)
        {
            OutValue = InValue;
            // Any value type is copied whole in this stub. Unity copies only the field types it
            // serializes, so there a struct that is not [Serializable] keeps its default in the
            // clone.
            if (InValue == null || InValue is string || InValue.GetType().IsValueType) return true;
            if (InValue is Object obj)
            {
                Object mapped;
                if (InMap.TryGetValue(obj, out mapped)) OutValue = mapped;
                return true;
            }
            if (InValue is UnityEventBase ev)
            {
                OutValue = ev.CloneWith(target => InMap.TryGetValue(target, out Object mapped) ? mapped : target);
                return true;
            }
            // Any other reference, such as a List<T> or a [Serializable] class, is left at the
            // copy's own default in this stub. Unity serializes and copies such fields.
            if (!(InValue is Array from)) return false;
            Array to = Array.CreateInstance(from.GetType().GetElementType(), from.Length);
            for (int i = 0; i < from.Length; i++)
            {
                object item;
                if (TryCopyValue(from.GetValue(i), InMap, out item)) to.SetValue(item, i);
            }
            OutValue = to;
            return true;
        }
    }
}
