// Stand-in for the Unity engine's event system (UnityEngine.EventSystems); plain, written from what src/ calls.
// There is no raycasting: the host names the object under the pointer and the events go to it as Unity's
// ExecuteEvents would send them (to the first object up the hierarchy that handles them).
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData InEventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData InEventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData InEventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData InEventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData InEventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData InEventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData InEventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData InEventData); }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
    }

    public abstract class AbstractEventData
    {
        public bool used { get; private set; }
        public void Use() { used = true; }
    }

    public class BaseEventData : AbstractEventData
    {
        public BaseEventData(EventSystem InEventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public PointerEventData(EventSystem InEventSystem) : base(InEventSystem) { }

        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public InputButton button { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public bool dragging { get; set; }
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    // One pointer (touch 0), driven by EngineHost.
    internal static class PointerInput
    {
        private static PointerEventData data;
        private static GameObject hovered;

        private static GameObject HandlerOf<T>(GameObject InTarget)
        {
            for (Transform t = InTarget != null ? InTarget.transform : null; t != null; t = t.parent)
            {
                if (t.gameObject.activeInHierarchy && Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
            }
            return null;
        }

        private static List<T> Handlers<T>(GameObject InTarget)
        {
            List<T> result = new List<T>();
            foreach (Component c in InTarget.m_Components.ToArray())
            {
                if (c is T handler && c is Behaviour b && b.isActiveAndEnabled) result.Add(handler);
            }
            return result;
        }

        // Runs the handlers on one object; an exception is logged, as Unity's ExecuteEvents does.
        private static void Execute<T>(GameObject InTarget, Action<T> InCall)
        {
            if (!Object.IsAlive(InTarget)) return;
            foreach (T handler in Handlers<T>(InTarget))
            {
                try
                {
                    InCall(handler);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        private static void MoveTo(GameObject InTarget)
        {
            Vector2 position = InTarget != null ? (Vector2)InTarget.transform.position : data.position;
            data.delta = position - data.position;
            data.position = position;
        }

        internal static void Down(GameObject InTarget)
        {
            if (!Object.IsAlive(InTarget) || !InTarget.activeInHierarchy)
            {
                Debug.LogWarning("[Input] pointer down on an inactive or destroyed object");
                return;
            }
            data = new PointerEventData(EventSystem.current);
            MoveTo(InTarget);
            data.delta = Vector2.zero;
            data.pressPosition = data.position;
            Input.Press(true, data.position);
            Enter(InTarget);
            data.pointerPress = HandlerOf<IPointerDownHandler>(InTarget) ?? HandlerOf<IPointerClickHandler>(InTarget);
            Execute<IPointerDownHandler>(HandlerOf<IPointerDownHandler>(InTarget), h => h.OnPointerDown(data));
            data.pointerDrag = HandlerOf<IDragHandler>(InTarget);
            if (data.pointerDrag != null)
            {
                data.dragging = true;
                Execute<IBeginDragHandler>(data.pointerDrag, h => h.OnBeginDrag(data));
            }
        }

        // Exit for the objects left, enter for the new ones (the target and its parents).
        internal static void Enter(GameObject InTarget)
        {
            if (data == null) data = new PointerEventData(EventSystem.current);
            if (InTarget != null && (!Object.IsAlive(InTarget) || !InTarget.activeInHierarchy)) return;
            MoveTo(InTarget);
            List<GameObject> oldChain = Chain(hovered), newChain = Chain(InTarget);
            foreach (GameObject go in oldChain)
            {
                if (!newChain.Contains(go)) Execute<IPointerExitHandler>(go, h => h.OnPointerExit(data));
            }
            hovered = InTarget;
            data.pointerEnter = InTarget;
            foreach (GameObject go in newChain)
            {
                if (!oldChain.Contains(go)) Execute<IPointerEnterHandler>(go, h => h.OnPointerEnter(data));
            }
            if (data.dragging) Execute<IDragHandler>(data.pointerDrag, h => h.OnDrag(data));
        }

        private static List<GameObject> Chain(GameObject InTarget)
        {
            List<GameObject> result = new List<GameObject>();
            for (Transform t = Object.IsAlive(InTarget) ? InTarget.transform : null; t != null; t = t.parent) result.Add(t.gameObject);
            return result;
        }

        // Up on the pressed object; a click when released over the object that took the press (or forced).
        internal static void Up(bool InForceClick = false)
        {
            if (data == null) return;
            Input.Press(false, data.position);
            Execute<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
            GameObject clickHandler = HandlerOf<IPointerClickHandler>(hovered);
            if (clickHandler != null && (InForceClick || clickHandler == data.pointerPress)) Execute<IPointerClickHandler>(clickHandler, h => h.OnPointerClick(data));
            if (data.dragging) Execute<IEndDragHandler>(data.pointerDrag, h => h.OnEndDrag(data));
            data.dragging = false;
            data.pointerPress = data.pointerDrag = null;
        }

        internal static void Reset()
        {
            data = null;
            hovered = null;
        }
    }
}
