/*
 * Samples a curve from Bezier's four control points ("start", "beziera", "bezierb", "end") into a
 * 100-point LineRenderer. It can add colliders along the curve and a rigidbody that stays
 * unsimulated until OpenRigidbody. After placing and rotating the line, it swaps in a material
 * with the named texture. Finally it sizes the start and end caps to the line width and sets them
 * on the first and last sampled points.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ObjectTrajectory : EffectWidget
{
    public JsonData Json_LineData;
    #region// Private Variable
    LineRenderer uLineRenderer;
    RectTransform rLineRenderer;
    Vector3[] mLis_Position;
    Vector2[] mLis_Position2D;
    PolygonCollider2D cPolygonCollider2D;
    Image start_pos;
    Image end_pos;
    Rigidbody2D sRigidbody2D;

    List<Collider2D> mLis_LineRect = new List<Collider2D>();

    #endregion


    protected override void SuperOnAwake()
    {
        base.SuperOnAwake();
        InitUI();
    }

    protected override void SuperOnStart()
    {
        base.SuperOnStart();
        InitData();
    }

    private void InitUI()
    {
        uLineRenderer = WJUtils.FindComponent<LineRenderer>(gameObject, "Line");
        rLineRenderer = WJUtils.FindComponent<RectTransform>(gameObject, "Line");
        start_pos = WJUtils.FindComponent<Image>(gameObject, "start_pos");
        end_pos = WJUtils.FindComponent<Image>(gameObject, "end_pos");
    }

    private void InitData()
    {
        string sTextureName = Json_LineData["texture"].ToString();
        // Flags are stored as integers, and only 1 counts as true.
        bool mCollider = int.Parse(Json_LineData["collider"].ToString()) == 1;
        bool mRigidbody = int.Parse(Json_LineData["rigidbody"].ToString()) == 1;
        bool mIsdraw = int.Parse(Json_LineData["showline"].ToString()) == 1;
        float mRotate = float.Parse(Json_LineData["rotate"].ToString());
        float mLineWidth = float.Parse(Json_LineData["linewidth"].ToString());
        string[] linepos = Json_LineData["linepos"].ToString().Split('|');
        string[] mStartData = Json_LineData["start"].ToString().Split('|');
        string[] mBezierAData = Json_LineData["beziera"].ToString().Split('|');
        string[] mBezierBData = Json_LineData["bezierb"].ToString().Split('|');
        string[] mEndData = Json_LineData["end"].ToString().Split('|');
        Vector2 mStart = new Vector2(float.Parse(mStartData[0]), float.Parse(mStartData[1]));
        Vector2 mBezierA = new Vector2(float.Parse(mBezierAData[0]), float.Parse(mBezierAData[1]));
        Vector2 mBezierB = new Vector2(float.Parse(mBezierBData[0]), float.Parse(mBezierBData[1]));
        Vector2 mEnd = new Vector2(float.Parse(mEndData[0]), float.Parse(mEndData[1]));
        Bezier bezier = new Bezier(mStart, mBezierA, mBezierB, mEnd);

        // Samples t = 0.01 to 1.00 in 100 steps, so t = 0 is never sampled and the first point
        // sits just past the start point.
        mLis_Position = new Vector3[100];
        mLis_Position2D = new Vector2[100];
        for (int i = 1; i <= 100; i++)
        {
            Vector3 mPos = bezier.GetPointAtTime((float)(i * 0.01));
            mLis_Position[i - 1] = mPos;
            mLis_Position2D[i - 1] = mPos;
        }
        uLineRenderer.positionCount = mLis_Position.Length;
        uLineRenderer.SetPositions(mLis_Position);
        // startWidth is the width used later for the collider thickness and for the size of both
        // caps.
        uLineRenderer.startWidth = mLineWidth;
        uLineRenderer.loop = false;
        rLineRenderer.anchoredPosition = new Vector2(float.Parse(linepos[0]), float.Parse(linepos[1]));

        if (mCollider)
        {
            // Colliders are built from the line's current positions, its transform and startWidth.
            LineCollider();
        }
        if (mRigidbody)
        {
            LineRigidbody();
        }

        // The rotation is applied to the line's RectTransform, which also carries any colliders
        // and rigidbody built on that object.
        rLineRenderer.localEulerAngles = new Vector3(0, 0, mRotate);

        LineTexture(sTextureName);

        start_pos.rectTransform.sizeDelta = new Vector2(uLineRenderer.startWidth, uLineRenderer.startWidth);
        end_pos.rectTransform.sizeDelta = new Vector2(uLineRenderer.startWidth, uLineRenderer.startWidth);
        // The line-local first and last positions are used directly as the caps' anchored
        // positions.
        start_pos.rectTransform.anchoredPosition = uLineRenderer.GetPosition(0);
        end_pos.rectTransform.anchoredPosition = uLineRenderer.GetPosition(uLineRenderer.positionCount - 1);
    }

    private void LineCollider()
    {
        mLis_LineRect = LineTool.TrajectoryCreateCollider(uLineRenderer, uLineRenderer.transform, uLineRenderer.startWidth, 1, false);
    }

    private void LineRigidbody()
    {
        sRigidbody2D = uLineRenderer.gameObject.AddComponent<Rigidbody2D>();
        // Unsimulated, the line stays still until OpenRigidbody turns simulation on.
        sRigidbody2D.simulated = false;
        sRigidbody2D.useAutoMass = true;
    }

    private void LineTexture(string textureName = "component")
    {
        // Renderer.material returns this renderer's own material instance, which is destroyed
        // before the new material is assigned.
        Destroy(uLineRenderer.material);
        uLineRenderer.material = new Material(Shader.Find("UI/Unlit/Detail"));
        uLineRenderer.material.mainTexture = UGUITexture.GetLineTexture(textureName);
    }

    /// <summary>
    /// Does nothing when the record's "rigidbody" flag was not 1.
    /// </summary>
    public void OpenRigidbody()
    {
        if (sRigidbody2D != null)
        {
            sRigidbody2D.simulated = true;
        }
    }
}
