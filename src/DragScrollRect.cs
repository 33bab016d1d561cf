/*
 * Passes each begin-drag, drag and end-drag event this object receives straight on to the assigned
 * ScrollRect, so that dragging this object scrolls that view.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DragScrollRect : MonoBehaviour , IBeginDragHandler , IEndDragHandler , IDragHandler
{
    /// <summary>
    /// While this is unassigned, all three handlers do nothing and the drag events are dropped.
    /// </summary>
    public ScrollRect TargetScrollRect;
    public void OnBeginDrag(PointerEventData InEventData)
    {
        if (null != TargetScrollRect)
        {
            TargetScrollRect.OnBeginDrag(InEventData);
        }
    }

    public void OnEndDrag(PointerEventData InEventData)
    {
        if (null != TargetScrollRect)
        {
            TargetScrollRect.OnEndDrag(InEventData);
        }
    }

    public void OnDrag(PointerEventData InEventData)
    {
        if (null != TargetScrollRect)
        {
            TargetScrollRect.OnDrag(InEventData);
        }
    }
}
