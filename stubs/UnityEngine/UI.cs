// Stand-in for the Unity engine's UI (UnityEngine.UI, CanvasGroup); plain, written from what src/ calls.
// Nothing is drawn and there is no layout engine: components keep their values for the game and the host.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color color;
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }
    }
}

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        private readonly List<UIVertex> vertices = new List<UIVertex>();
        public int currentVertCount { get { return vertices.Count; } }
        public void Clear() { vertices.Clear(); }
    }

    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        public bool raycastTarget = true;

        protected Graphic() { useLegacyMeshGeneration = true; }

        protected bool useLegacyMeshGeneration { get; set; }

        public virtual Color color
        {
            get { return m_Color; }
            set
            {
                if (m_Color == value) return;
                m_Color = value;
                SetVerticesDirty();
            }
        }

        public RectTransform rectTransform { get { return (RectTransform)transform; } }

        public virtual void SetMaterialDirty() { }
        public virtual void SetVerticesDirty() { }

        [System.Obsolete("Use OnPopulateMesh instead.")]
        protected virtual void OnFillVBO(List<UIVertex> InVbo) { InVbo.Clear(); }

        protected virtual void OnPopulateMesh(VertexHelper InVh) { InVh.Clear(); }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set
            {
                m_Sprite = value;
                SetVerticesDirty();
            }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set
            {
                m_FillAmount = Mathf.Clamp01(value);
                SetVerticesDirty();
            }
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = string.Empty;
        [SerializeField] private int m_FontSize = 14;
        public Font font;
        public bool supportRichText = true;

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                m_Text = value ?? string.Empty;
                SetVerticesDirty();
            }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }

        // No font is measured: each visible character counts 0.6 of the font size.
        public virtual float preferredWidth
        {
            get
            {
                string visible = supportRichText ? Regex.Replace(text, "<[^>]+>", string.Empty) : text;
                return 0.6f * fontSize * visible.Length;
            }
        }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        // Also false under a CanvasGroup that is not interactable, as in Unity.
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group == null || !group.enabled) continue;
                if (!group.interactable) return false;
                if (group.ignoreParentGroups) break;
            }
            return true;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        public virtual void OnPointerClick(PointerEventData InEventData)
        {
            if (IsActive() && IsInteractable()) m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] private bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public virtual void OnPointerClick(PointerEventData InEventData)
        {
            if (IsActive() && IsInteractable()) isOn = !isOn;
        }
    }

    public class Slider : Selectable
    {
        [SerializeField] private float m_MinValue;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private float m_Value;

        public float minValue { get { return m_MinValue; } set { m_MinValue = value; } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; } }

        public virtual float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp(value, m_MinValue, m_MaxValue); }
        }
    }

    // Dragging moves the content within the part that does not fit the viewport (the content's top at 0).
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true;
        public bool vertical = true;

        public Vector2 velocity { get; set; }

        private RectTransform View { get { return viewport != null ? viewport : (RectTransform)transform; } }

        private float HiddenHeight { get { return Mathf.Max(0f, content.rect.height - View.rect.height); } }
        private float HiddenWidth { get { return Mathf.Max(0f, content.rect.width - View.rect.width); } }

        public float verticalNormalizedPosition
        {
            get { return HiddenHeight <= 0f ? 1f : 1f - content.anchoredPosition.y / HiddenHeight; }
            set { content.anchoredPosition = new Vector2(content.anchoredPosition.x, (1f - Mathf.Clamp01(value)) * HiddenHeight); }
        }

        public float horizontalNormalizedPosition
        {
            get { return HiddenWidth <= 0f ? 0f : -content.anchoredPosition.x / HiddenWidth; }
            set { content.anchoredPosition = new Vector2(-Mathf.Clamp01(value) * HiddenWidth, content.anchoredPosition.y); }
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set
            {
                horizontalNormalizedPosition = value.x;
                verticalNormalizedPosition = value.y;
            }
        }

        public void StopMovement() { velocity = Vector2.zero; }

        public virtual void OnBeginDrag(PointerEventData InEventData) { StopMovement(); }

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

    public static class LayoutRebuilder
    {
        // No layout engine: positions stay as the view and the game set them.
        public static void ForceRebuildLayoutImmediate(RectTransform InLayoutRoot) { }
    }
}
