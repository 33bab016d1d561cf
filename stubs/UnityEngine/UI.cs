// Stand-in for the Unity engine's UI (UnityEngine.UI, Canvas, CanvasGroup); plain, written from what src/ calls.
// Nothing is drawn and there is no layout engine (a VerticalLayoutGroup only stacks its children): components keep
// their values for the game and the host.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public struct UIVertex { }

    // Nothing is drawn: the sort order decides only which canvas's graphics take the pointer first.
    public sealed class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }
    }
}

namespace UnityEngine.UI
{
    // Holds no vertices: nothing is drawn.
    public class VertexHelper
    {
        public void Clear() { }
    }

    // Nothing is drawn, so the mesh hooks are never called.
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;

        protected bool useLegacyMeshGeneration { get; set; } = true;

        public virtual void SetMaterialDirty() { }
        public virtual void SetVerticesDirty() { }

        [System.Obsolete("Use OnPopulateMesh instead.")]
        protected virtual void OnFillVBO(List<UIVertex> InVbo) { }

        protected virtual void OnPopulateMesh(VertexHelper InVh) { }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        [SerializeField] private float m_FillAmount = 1f;

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }

    public class Text : Graphic
    {
        [SerializeField] private string m_Text = string.Empty;
        public int fontSize = 14;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        // No font is measured: each visible character (rich-text tags aside) counts 0.6 of the font size.
        public float preferredWidth
        {
            get { return 0.6f * fontSize * Regex.Replace(text, "<[^>]+>", string.Empty).Length; }
        }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData InEventData)
        {
            if (IsActive() && interactable) onClick.Invoke();
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
    }

    public class Slider : Selectable
    {
        [SerializeField] private float m_Value;

        public float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp01(value); }
        }
    }

    // Dragging moves the content within the part that does not fit the viewport (the content's top at 0).
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true;
        public bool vertical = true;

        private RectTransform View { get { return viewport != null ? viewport : (RectTransform)transform; } }

        private float HiddenHeight { get { return Mathf.Max(0f, content.rect.height - View.rect.height); } }
        private float HiddenWidth { get { return Mathf.Max(0f, content.rect.width - View.rect.width); } }

        public float verticalNormalizedPosition
        {
            set { content.anchoredPosition = new Vector2(content.anchoredPosition.x, (1f - Mathf.Clamp01(value)) * HiddenHeight); }
        }

        public virtual void OnBeginDrag(PointerEventData InEventData) { }

        public virtual void OnDrag(PointerEventData InEventData)
        {
            if (content == null) return;
            Vector2 position = content.anchoredPosition;
            if (horizontal) position.x = Mathf.Clamp(position.x + InEventData.delta.x, -HiddenWidth, 0f);
            if (vertical) position.y = Mathf.Clamp(position.y + InEventData.delta.y, 0f, HiddenHeight);
            content.anchoredPosition = position;
        }

        public virtual void OnEndDrag(PointerEventData InEventData) { }
    }

    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800f, 600f);
        public float matchWidthOrHeight;
    }

    // Stacks the active children from the top of the rect down, each centred.
    public class VerticalLayoutGroup : UIBehaviour { }

    public static class LayoutRebuilder
    {
        // Only a VerticalLayoutGroup is laid out; elsewhere positions stay as the view and the game set them.
        public static void ForceRebuildLayoutImmediate(RectTransform InLayoutRoot)
        {
            if (InLayoutRoot.GetComponent<VerticalLayoutGroup>() == null) return;
            float top = InLayoutRoot.rect.y + InLayoutRoot.rect.height;
            for (int i = 0; i < InLayoutRoot.childCount; i++)
            {
                RectTransform child = (RectTransform)InLayoutRoot.GetChild(i);
                if (!child.gameObject.activeSelf) continue;
                child.anchoredPosition = new Vector2(0f, top - 0.5f * child.sizeDelta.y);
                top -= child.sizeDelta.y;
            }
        }
    }
}
