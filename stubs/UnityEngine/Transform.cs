// Stand-in for the Unity engine's Transform and RectTransform (UnityEngine); plain, written from what src/
// calls. World values compose parent position, rotation and scale; no layout is computed.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        private Vector3 m_LocalPosition;
        private Quaternion m_LocalRotation = Quaternion.identity;
        private Vector3 m_LocalScale = Vector3.one;

        internal Transform() { }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { m_LocalRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get
            {
                if (m_Parent == null) return m_LocalPosition;
                return m_Parent.position + m_Parent.rotation * Vector3.Scale(m_Parent.lossyScale, m_LocalPosition);
            }
            set
            {
                if (m_Parent == null)
                {
                    m_LocalPosition = value;
                    return;
                }
                Vector3 local = Quaternion.Inverse(m_Parent.rotation) * (value - m_Parent.position);
                Vector3 scale = m_Parent.lossyScale;
                m_LocalPosition = new Vector3(Divide(local.x, scale.x), Divide(local.y, scale.y), Divide(local.z, scale.z));
            }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        private static float Divide(float InValue, float InBy) { return InBy == 0f ? 0f : InValue / InBy; }

        #region Hierarchy

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public int childCount { get { return m_Children.Count; } }

        public void SetParent(Transform InParent) { SetParent(InParent, true); }

        public void SetParent(Transform InParent, bool InWorldPositionStays)
        {
            if (ReferenceEquals(InParent, m_Parent)) return;
            for (Transform t = InParent; t != null; t = t.m_Parent)
            {
                if (t == this) return;
            }
            bool wasActive = m_GameObject.activeInHierarchy;
            SetParentInternal(InParent, InWorldPositionStays);
            if (wasActive != m_GameObject.activeInHierarchy) Engine.Refresh(m_GameObject);
        }

        internal void SetParentInternal(Transform InParent, bool InWorldPositionStays)
        {
            Vector3 worldPosition = position, worldScale = lossyScale;
            Quaternion worldRotation = rotation;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            else Engine.Roots.Remove(m_GameObject);
            m_Parent = InParent;
            if (m_Parent != null) m_Parent.m_Children.Add(this);
            else if (m_GameObject.m_InScene && !m_GameObject.m_Destroyed) Engine.Roots.Add(m_GameObject);
            if (InWorldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = m_Parent == null ? Vector3.one : m_Parent.lossyScale;
                m_LocalScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
        }

        public Transform GetChild(int InIndex) { return m_Children[InIndex]; }

        // Path "a/b", inactive children included; the first match that completes the path wins.
        public Transform Find(string InPath)
        {
            if (InPath == null) return null;
            return FindPath(InPath.Split('/'), 0);
        }

        private Transform FindPath(string[] InParts, int InIndex)
        {
            if (InIndex == InParts.Length) return this;
            if (InParts[InIndex] == string.Empty) return FindPath(InParts, InIndex + 1);
            foreach (Transform child in m_Children)
            {
                if (child.name != InParts[InIndex]) continue;
                Transform found = child.FindPath(InParts, InIndex + 1);
                if (found != null) return found;
            }
            return null;
        }

        public int GetSiblingIndex()
        {
            return m_Parent != null ? m_Parent.m_Children.IndexOf(this) : Engine.Roots.IndexOf(m_GameObject);
        }

        public void SetSiblingIndex(int InIndex)
        {
            if (m_Parent == null) return;
            m_Parent.m_Children.Remove(this);
            m_Parent.m_Children.Insert(Mathf.Clamp(InIndex, 0, m_Parent.m_Children.Count), this);
        }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public void DetachChildren()
        {
            foreach (Transform child in m_Children.ToArray()) child.SetParent(null, true);
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < m_Children.Count; i++) yield return m_Children[i];
        }

        #endregion
    }

    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal = 0, Vertical = 1 }

        internal RectTransform() { }

        public Vector2 sizeDelta { get; set; }
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { return localPosition; }
            set { localPosition = value; }
        }

        // Centred on the pivot, sized by sizeDelta (anchors are not stretched here).
        public Rect rect
        {
            get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
            set
            {
                Vector2 max = offsetMax;
                SetOffsets(value, max);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
            set
            {
                Vector2 min = offsetMin;
                SetOffsets(min, value);
            }
        }

        private void SetOffsets(Vector2 InMin, Vector2 InMax)
        {
            sizeDelta = InMax - InMin;
            anchoredPosition = InMin + Vector2.Scale(sizeDelta, pivot);
        }

        public void SetSizeWithCurrentAnchors(Axis InAxis, float InSize)
        {
            Vector2 size = sizeDelta;
            if (InAxis == Axis.Horizontal) size.x = InSize;
            else size.y = InSize;
            sizeDelta = size;
        }
    }
}
