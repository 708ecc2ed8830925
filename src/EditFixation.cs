using UnityEngine;

/// <summary>
/// The move, resize and rotate handles of a piece. Its own RectTransform is the frame: it sits in
/// the same parent space as the piece's icon, at the icon's position, size and angle, and keeps
/// them as its copy of the layout. Its children carry UGUIDrag: "fix_move" at the centre moves the
/// frame, "fix_size" at the top-right corner resizes it about the centre, "fix_rotate" at the top
/// edge turns it to the pointer. Every drag raises Event_DragSize(pos, size, angle).
/// </summary>
public class EditFixation : MonoBehaviour
{
    public event ED_3Param<Vector2, Vector2, float> Event_DragSize;

    RectTransform mFrame;
    RectTransform fix_move;
    RectTransform fix_size;
    RectTransform fix_rotate;
    bool mIsEqual;

    /// <summary>Keeps width and height equal while resizing.</summary>
    public bool IsEqual
    {
        set
        {
            mIsEqual = value;
        }
    }

    #region -- 创建 --
    void Awake()
    {
        mFrame = GetComponent<RectTransform>();
        fix_move = WJUtils.FindComponent<RectTransform>(gameObject, "fix_move");
        fix_size = WJUtils.FindComponent<RectTransform>(gameObject, "fix_size");
        fix_rotate = WJUtils.FindComponent<RectTransform>(gameObject, "fix_rotate");
        fix_move.GetComponent<UGUIDrag>().Event_Draging += DragMove;
        fix_size.GetComponent<UGUIDrag>().Event_Draging += DragSize;
        fix_rotate.GetComponent<UGUIDrag>().Event_Draging += DragRotate;
        PlaceHandles();
    }

    public void SetSizeStart(Vector2 pos, Vector2 size, float angle)
    {
        mFrame.anchoredPosition = pos;
        mFrame.sizeDelta = size;
        mFrame.localEulerAngles = new Vector3(0, 0, angle);
        PlaceHandles();
    }

    void PlaceHandles()
    {
        fix_move.anchoredPosition = Vector2.zero;
        fix_size.anchoredPosition = mFrame.sizeDelta * 0.5f;
        fix_rotate.anchoredPosition = new Vector2(0, mFrame.sizeDelta.y * 0.5f);
    }
    #endregion

    #region -- 拖拽 --
    void DragMove(RectTransform handle, Vector2 pointer)
    {
        mFrame.anchoredPosition = InFrameParent(handle);
        ChangeOver();
    }

    void DragSize(RectTransform handle, Vector2 pointer)
    {
        Vector2 size = new Vector2(Mathf.Abs(handle.anchoredPosition.x), Mathf.Abs(handle.anchoredPosition.y)) * 2;
        if (mIsEqual)
        {
            size.x = size.y = Mathf.Max(size.x, size.y);
        }
        mFrame.sizeDelta = size;
        ChangeOver();
    }

    void DragRotate(RectTransform handle, Vector2 pointer)
    {
        // The handle rests straight above the centre, so its direction less 90 degrees is the angle.
        Vector2 dir = InFrameParent(handle) - mFrame.anchoredPosition;
        mFrame.localEulerAngles = new Vector3(0, 0, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg - 90);
        ChangeOver();
    }

    Vector2 InFrameParent(RectTransform handle)
    {
        return mFrame.parent.InverseTransformPoint(handle.position);
    }

    void ChangeOver()
    {
        PlaceHandles();
        if (Event_DragSize != null)
            Event_DragSize(mFrame.anchoredPosition, mFrame.sizeDelta, mFrame.localEulerAngles.z);
    }
    #endregion
}
