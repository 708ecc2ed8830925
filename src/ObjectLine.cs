/*
 * Rebuilds a saved line from Json_LineData. InitData parses flags, width, rotation and the point
 * list, feeds the points to the LineRenderer on the Line child, then may add a collider and a
 * Rigidbody2D and replaces the material with one textured by name. The 3D point array drives
 * rendering, while the 2D array shapes the polygon collider. The Rigidbody2D is created with
 * simulation off, so the line stays frozen until OpenRigidbody is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using LitJson;

public class ObjectLine : EffectWidget
{
    public JsonData Json_LineData;

    LineRenderer uLineRenderer;

    RectTransform rLineRenderer;

    Vector3[] mLis_Position; //画下的点

    Vector2[] mLis_Position2D; //画下的点 3D转2D

    //line all rect
    List<Collider2D> mLis_LineRect = new List<Collider2D>();

    PolygonCollider2D cPolygonCollider2D; //针对于 圆形线 圆环线 组件

    Rigidbody2D sRigidbody2D;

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

    void InitUI()
    {
        uLineRenderer = WJUtils.FindComponent<LineRenderer>(gameObject, "Line");
        rLineRenderer = WJUtils.FindComponent<RectTransform>(gameObject, "Line");
    }

    void InitData()
    {
        string textureName = Json_LineData["texture"].ToString();
        EditDrawLine.LineType type = (EditDrawLine.LineType)int.Parse(Json_LineData["type"].ToString());
        // Each of these flags is stored as an integer, and only 1 means true.
        bool isloop = int.Parse(Json_LineData["loop"].ToString()) == 1;
        bool isCollider = int.Parse(Json_LineData["collider"].ToString()) == 1;
        bool isRigidbody = int.Parse(Json_LineData["rigidbody"].ToString()) == 1;
        bool IsMove = int.Parse(Json_LineData["move"].ToString()) == 1;
        bool IsShowLine = int.Parse(Json_LineData["showline"].ToString()) == 1;
        float rotate = float.Parse(Json_LineData["rotate"].ToString());
        float linewidth = float.Parse(Json_LineData["linewidth"].ToString());
        float lineradius = float.Parse(Json_LineData["lineradius"].ToString());

        string[] pos = Json_LineData["linepos"].ToString().Split('|');

        string[] vec = Json_LineData["vec"].ToString().Split('|');
        List<Vector2> _Position = new List<Vector2>();
        // "vec" is a flat x|y|x|y list read in pairs: "0|0|10|5|" gives (0,0) and (10,5). A
        // trailing empty entry or an odd leftover value is skipped because the loop stops before
        // the last element.
        for (int i = 0; i < vec.Length - 1; i++)
        {
            float x = float.Parse(vec[i]);
            i++;
            float y = float.Parse(vec[i]);
            _Position.Add(new Vector2(x, y));
        }

        mLis_Position = new Vector3[_Position.Count];
        mLis_Position2D = new Vector2[_Position.Count];
        for (int i = 0; i < _Position.Count; i++)
        {
            mLis_Position[i] = _Position[i];
            mLis_Position2D[i] = _Position[i];
        }

        // For rings the collider outline is replaced by a LineTool circle of radius half the width
        // plus lineradius, e.g. width 20 and radius 50 give 60, while the renderer still draws the
        // saved points.
        if (type == EditDrawLine.LineType.CircleRing)
        {
            mLis_Position2D = LineTool.GetDrawCircleCollider(linewidth * 0.5f + lineradius, 100);
        }

        uLineRenderer.positionCount = mLis_Position.Length;
        uLineRenderer.SetPositions(mLis_Position);
        uLineRenderer.startWidth = linewidth;
        uLineRenderer.loop = isloop;

        rLineRenderer.anchoredPosition = new Vector2(float.Parse(pos[0]), float.Parse(pos[1]));

        // The collider is built after the renderer has its points and width, because
        // TrajectoryCreateCollider is given the renderer and its start width.
        if (isCollider)
        {
            LineCollider(type, isloop);
        }

        if (isRigidbody)
        {
            LineRigidbody();
        }

        uLineRenderer.enabled = IsShowLine;
        rLineRenderer.localEulerAngles = new Vector3(0, 0, rotate);
        //添加材质
        LineTexture(textureName);
    }

    /// <summary>
    /// 线 赋值碰撞器
    /// </summary>
    void LineCollider(EditDrawLine.LineType objtype, bool isloop = false)
    {
        // Line and CircleLine get colliders built by LineTool along the drawn points; every other
        // type, CircleRing included, gets one PolygonCollider2D from mLis_Position2D.
        if (objtype == EditDrawLine.LineType.Line || objtype == EditDrawLine.LineType.CircleLine)//线
        {
            LineTool.TrajectoryCreateCollider(uLineRenderer, uLineRenderer.transform, uLineRenderer.startWidth, 1, isloop);
        }
        else
        {
            cPolygonCollider2D = uLineRenderer.gameObject.AddComponent<PolygonCollider2D>();
            cPolygonCollider2D.pathCount = 1;
            cPolygonCollider2D.SetPath(0, mLis_Position2D);
        }
    }

    // 线 赋值物理
    void LineRigidbody()
    {
        sRigidbody2D = uLineRenderer.gameObject.AddComponent<Rigidbody2D>();
        // Unsimulated so the line does not fall before OpenRigidbody; useAutoMass derives mass
        // from the attached colliders' area and density.
        sRigidbody2D.simulated = false;
        sRigidbody2D.useAutoMass = true;
    }

    /// <summary>
    /// 线条 赋值纹理
    /// </summary>
    void LineTexture(string textureName = "component")
    {
        // Reading material yields the renderer's own instance, which is destroyed before a new
        // material with the UI/Unlit/Detail shader and the named line texture takes its place.
        Destroy(uLineRenderer.material);
        uLineRenderer.material = new Material(Shader.Find("UI/Unlit/Detail"));
        uLineRenderer.material.mainTexture = UGUITexture.GetLineTexture(textureName);
    }

    //打开物理模拟
    public void OpenRigidbody()
    {
        // Does nothing when the rigidbody flag was 0, since no Rigidbody2D was added.
        if (sRigidbody2D != null)
        {
            sRigidbody2D.simulated = true;
        }
    }
}
