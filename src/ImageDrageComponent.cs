/*
 * Exposes this object's begin-drag, drag and end-drag events as three public callbacks that other
 * code assigns. Each event passes its PointerEventData to the matching callback, and the event is
 * ignored while that callback is null.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ImageDrageComponent : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    public Action<PointerEventData> OnBeginDragImage;
    public Action<PointerEventData> OnEndDragImage;
    public Action<PointerEventData> OnDragImage;

    public void OnBeginDrag(PointerEventData InEventData)
    {
        if (null != OnBeginDragImage)
        {
            OnBeginDragImage(InEventData);
        }
    }

    public void OnEndDrag(PointerEventData InEventData)
    {
        if (null != OnEndDragImage)
        {
            OnEndDragImage(InEventData);
        }
    }

    public void OnDrag(PointerEventData InEventData)
    {
        if (null != OnDragImage)
        {
            OnDragImage(InEventData);
        }
    }
}
