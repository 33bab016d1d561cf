// Stand-in for the Unity engine's event system (UnityEngine.EventSystems); plain, written from what src/ calls.
// The host names the object the pointer aims at; as a GraphicRaycaster would, the pointer goes to the screen
// point at that object's centre and the graphic drawn last there takes it. The events go to that object as
// Unity's ExecuteEvents would send them (to the first object up the hierarchy that handles them).
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData InEventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData InEventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData InEventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData InEventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData InEventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData InEventData); }

    // One pointer (id 0); delta is its move since the last event.
    public class PointerEventData
    {
        public int pointerId { get; }
        public Vector2 delta { get; internal set; }
        internal Vector2 m_Position;
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    // One pointer (touch 0), driven by EngineHost.
    internal static class PointerInput
    {
        private static PointerEventData data;
        private static GameObject hovered, pressed, dragged;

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

        // Of the active raycast targets whose rect holds the point at the object's centre, the one drawn last
        // (canvas sort order, then hierarchy order); null when none. Logs when it is neither the object aimed at
        // nor one of its children.
        private static GameObject Raycast(GameObject InTarget)
        {
            Vector3 point = InTarget.transform.position;
            GameObject hit = null;
            int hitOrder = int.MinValue;
            foreach (Graphic graphic in Engine.FindSceneObjects(typeof(Graphic)))
            {
                if (!graphic.raycastTarget || !graphic.isActiveAndEnabled || !Holds(graphic.transform, point)) continue;
                Canvas canvas = graphic.GetComponentInParent<Canvas>();
                int order = canvas != null ? canvas.sortingOrder : 0;
                if (order < hitOrder) continue;
                hit = graphic.gameObject;
                hitOrder = order;
            }
            if (!Chain(hit).Contains(InTarget)) Debug.Log("[Input] " + (hit != null ? hit.name : "nothing") + " took the pointer aimed at " + InTarget.name);
            return hit;
        }

        private static bool Holds(Transform InTransform, Vector3 InPoint)
        {
            Vector3 scale = InTransform.lossyScale;
            if (scale.x == 0f || scale.y == 0f) return false;
            Vector3 local = Quaternion.Inverse(InTransform.rotation) * (InPoint - InTransform.position);
            Rect rect = ((RectTransform)InTransform).rect;
            float x = local.x / scale.x - rect.x, y = local.y / scale.y - rect.y;
            return x >= 0f && x < rect.width && y >= 0f && y < rect.height;
        }

        private static void MoveTo(GameObject InTarget)
        {
            Vector2 position = InTarget.transform.position;
            data.delta = position - data.m_Position;
            data.m_Position = position;
        }

        internal static bool Down(GameObject InTarget)
        {
            if (!Object.IsAlive(InTarget) || !InTarget.activeInHierarchy)
            {
                Debug.LogWarning("[Input] pointer down on an inactive or destroyed object");
                return false;
            }
            data = new PointerEventData { m_Position = InTarget.transform.position };
            dragged = null;
            Enter(InTarget);
            InTarget = hovered;
            pressed = HandlerOf<IPointerDownHandler>(InTarget) ?? HandlerOf<IPointerClickHandler>(InTarget);
            Execute<IPointerDownHandler>(HandlerOf<IPointerDownHandler>(InTarget), h => h.OnPointerDown(data));
            dragged = HandlerOf<IDragHandler>(InTarget);
            Execute<IBeginDragHandler>(dragged, h => h.OnBeginDrag(data));
            return true;
        }

        // Enter for the objects newly under the pointer (what took it and its parents), then a drag step.
        internal static void Enter(GameObject InTarget)
        {
            if (!Object.IsAlive(InTarget) || !InTarget.activeInHierarchy) return;
            if (data == null) data = new PointerEventData();
            MoveTo(InTarget);
            List<GameObject> oldChain = Chain(hovered);
            hovered = Raycast(InTarget);
            foreach (GameObject go in Chain(hovered))
            {
                if (!oldChain.Contains(go)) Execute<IPointerEnterHandler>(go, h => h.OnPointerEnter(data));
            }
            Execute<IDragHandler>(dragged, h => h.OnDrag(data));
        }

        private static List<GameObject> Chain(GameObject InTarget)
        {
            List<GameObject> result = new List<GameObject>();
            for (Transform t = Object.IsAlive(InTarget) ? InTarget.transform : null; t != null; t = t.parent) result.Add(t.gameObject);
            return result;
        }

        // A click when released over the object that took the press (or forced); the drag ends.
        internal static void Up(bool InForceClick = false)
        {
            if (data == null) return;
            Input.Release();
            GameObject clickHandler = HandlerOf<IPointerClickHandler>(hovered);
            if (InForceClick || clickHandler == pressed) Execute<IPointerClickHandler>(clickHandler, h => h.OnPointerClick(data));
            Execute<IEndDragHandler>(dragged, h => h.OnEndDrag(data));
            pressed = dragged = null;
        }

        internal static void Reset()
        {
            data = null;
            hovered = pressed = dragged = null;
        }
    }
}
