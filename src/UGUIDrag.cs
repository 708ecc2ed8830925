using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drags its own RectTransform with the pointer, keeping the offset of the press. Each event
/// passes the dragged rect and the pointer position in the rect's parent space.
/// </summary>
public class UGUIDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public event ED_2Param<RectTransform, Vector2> Event_BeginDraging;
    public event ED_2Param<RectTransform, Vector2> Event_Draging;
    public event ED_2Param<RectTransform, Vector2> Event_DragEnd;

    RectTransform mRect;
    Vector2 mOffset;

    void Awake()
    {
        mRect = GetComponent<RectTransform>();
    }

    Vector2 LocalPoint(PointerEventData eventData)
    {
        Vector2 local;
        RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)mRect.parent, eventData.position, null, out local);
        return local;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        Vector2 local = LocalPoint(eventData);
        mOffset = local - mRect.anchoredPosition;
        if (Event_BeginDraging != null)
            Event_BeginDraging(mRect, local);
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 local = LocalPoint(eventData);
        mRect.anchoredPosition = local - mOffset;
        if (Event_Draging != null)
            Event_Draging(mRect, local);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (Event_DragEnd != null)
            Event_DragEnd(mRect, LocalPoint(eventData));
    }
}
