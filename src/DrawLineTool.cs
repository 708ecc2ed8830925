using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The preview's drawing panel: the player drags one stroke on it; when the drag ends the stroke
/// becomes a falling line body and drawing is over for this preview.
/// </summary>
public class DrawLineTool : EffectWidget, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Raised once, when the stroke has become a line body.
    /// </summary>
    public ED_Void EventDrawLineOver;
    /// <summary>
    /// Raised with the length of each segment added to the stroke.
    /// </summary>
    public ED_1Param<float> EventDrawIn;

    /// <summary>
    /// A point closer than this to the last one is skipped.
    /// </summary>
    const float MinDistance = 10;

    /// <summary>
    /// The layer of the no-draw areas' colliders (Object_NoDraw, Object_Solid_UnableDraw): a stroke
    /// does not start inside one and stops where it enters one.
    /// </summary>
    const int NoDrawLayer = 8;

    RectTransform mRect;
    LineRenderer LineModel;
    LineRenderer uLineRenderer;

    List<Vector3> mLis_Position = new List<Vector3>();

    bool IsDrawOver;
    bool IsBlocked;

    protected override void SuperOnAwake()
    {
        base.SuperOnAwake();
        mRect = GetComponent<RectTransform>();
        LineModel = WJUtils.FindComponent<LineRenderer>(gameObject, "DrawLine");
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (IsDrawOver) return;

        mLis_Position.Clear();
        IsBlocked = InNoDraw(eventData);
        if (!IsBlocked) mLis_Position.Add(ToLocal(eventData));
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (IsDrawOver || IsBlocked) return;
        if (InNoDraw(eventData))
        {
            IsBlocked = true;
            return;
        }

        Vector3 pos = ToLocal(eventData);
        float length = Vector3.Distance(pos, mLis_Position[mLis_Position.Count - 1]);
        if (length < MinDistance) return;

        mLis_Position.Add(pos);
        // The line appears with its first segment and follows the pointer from then on.
        if (uLineRenderer == null)
        {
            uLineRenderer = Instantiate(LineModel, transform);
            uLineRenderer.gameObject.SetActive(true);
            uLineRenderer.material = new Material(Shader.Find("UI/Unlit/Detail"));
            uLineRenderer.material.mainTexture = UGUITexture.GetLineTexture("component");
        }
        uLineRenderer.positionCount = mLis_Position.Count;
        uLineRenderer.SetPositions(mLis_Position.ToArray());

        if (EventDrawIn != null)
        {
            EventDrawIn(length);
        }
    }

    /// <summary>
    /// A drag that drew no segment leaves nothing and drawing goes on.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        if (IsDrawOver || uLineRenderer == null) return;

        IsDrawOver = true;
        // Colliders first, so the body's automatic mass weighs them.
        LineTool.TrajectoryCreateCollider(uLineRenderer, uLineRenderer.transform, uLineRenderer.widthMultiplier, 1, false);
        // The line's own collider, so a trigger it enters (the destroy border) meets the Line message.
        uLineRenderer.gameObject.AddComponent<EdgeCollider2D>().points = mLis_Position.ConvertAll((p) => (Vector2)p).ToArray();
        uLineRenderer.gameObject.AddComponent<ColliderMessage>().mColliderType = ColliderMessage.ColliderType.Line;
        uLineRenderer.gameObject.AddComponent<Rigidbody2D>().useAutoMass = true;

        if (EventDrawLineOver != null)
        {
            EventDrawLineOver();
        }
    }

    bool InNoDraw(PointerEventData eventData)
    {
        return Physics2D.OverlapPoint(eventData.position, 1 << NoDrawLayer) != null;
    }

    Vector2 ToLocal(PointerEventData eventData)
    {
        Vector2 pos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(mRect, eventData.position, null, out pos);
        return pos;
    }
}
