// Stand-in for the Unity engine's Transform and RectTransform (UnityEngine); plain, written from what src/
// calls. World values compose parent position, rotation and scale; no layout is computed.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 position
        {
            get
            {
                if (m_Parent == null) return localPosition;
                return m_Parent.position + m_Parent.rotation * Vector3.Scale(m_Parent.lossyScale, localPosition);
            }
            set
            {
                if (m_Parent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 local = Quaternion.Inverse(m_Parent.rotation) * (value - m_Parent.position);
                Vector3 scale = m_Parent.lossyScale;
                localPosition = new Vector3(Divide(local.x, scale.x), Divide(local.y, scale.y), Divide(local.z, scale.z));
            }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
        }

        public Vector3 lossyScale
        {
            get { return m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale); }
        }

        private static float Divide(float InValue, float InBy) { return InBy == 0f ? 0f : InValue / InBy; }

        #region Hierarchy

        public Transform parent { get { return m_Parent; } }

        public int childCount { get { return m_Children.Count; } }

        // Local values are kept (worldPositionStays false is all src/ asks for).
        public void SetParent(Transform InParent, bool InWorldPositionStays)
        {
            if (ReferenceEquals(InParent, m_Parent)) return;
            bool wasActive = m_GameObject.activeInHierarchy;
            SetParentInternal(InParent);
            if (wasActive != m_GameObject.activeInHierarchy) Engine.Refresh(m_GameObject);
        }

        internal void SetParentInternal(Transform InParent)
        {
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            else Engine.Roots.Remove(m_GameObject);
            m_Parent = InParent;
            if (m_Parent != null) m_Parent.m_Children.Add(this);
            else if (m_GameObject.m_InScene && !m_GameObject.m_Destroyed) Engine.Roots.Add(m_GameObject);
        }

        public Transform GetChild(int InIndex) { return m_Children[InIndex]; }

        // Path "a/b", inactive children included; the first match that completes the path wins.
        public Transform Find(string InPath)
        {
            return FindPath(InPath.Split('/'), 0);
        }

        private Transform FindPath(string[] InParts, int InIndex)
        {
            if (InIndex == InParts.Length) return this;
            foreach (Transform child in m_Children)
            {
                if (child.name != InParts[InIndex]) continue;
                Transform found = child.FindPath(InParts, InIndex + 1);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>
        /// On a root, m_Parent is null, so this throws, whereas Unity gives a root its index among
        /// the scene's root objects.
        /// </summary>
        public int GetSiblingIndex() { return m_Parent.m_Children.IndexOf(this); }

        public void SetSiblingIndex(int InIndex)
        {
            // A root throws here as well, so SetAsLastSibling cannot reorder the scene roots as
            // Unity's can.
            m_Parent.m_Children.Remove(this);
            m_Parent.m_Children.Insert(Mathf.Clamp(InIndex, 0, m_Parent.m_Children.Count), this);
        }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        #endregion
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        // Centred on the middle (the default pivot), sized by sizeDelta; anchors are not stretched here.
        public Rect rect
        {
            get { return new Rect(-0.5f * sizeDelta.x, -0.5f * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
        }
    }
}
