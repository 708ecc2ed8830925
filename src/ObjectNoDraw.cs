/*
 * Shapes an area from Json_LineData, where "size" and "pos" are "x|y" pairs and "rotate" is in
 * degrees around z. The RawImage and BoxCollider2D both sit on ObjIcon and are looked up in
 * SuperOnAwake, before SuperOnStart applies the data.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// 不可绘制画面体
/// </summary>
public class ObjectNoDraw : EffectWidget
{
    public JsonData Json_LineData;

    RawImage mRaw_ObjIcon;
    BoxCollider2D sBoxCollider; //碰撞器

    Vector3[] mLis_Position; //画下的点
    Vector2[] mLis_Position2D; //画下的点 3D转2D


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
        mRaw_ObjIcon = WJUtils.FindComponent<RawImage>(gameObject, "ObjIcon");
        sBoxCollider = WJUtils.FindComponent<BoxCollider2D>(gameObject, "ObjIcon");
    }

    void InitData()
    {
        string[] size = Json_LineData["size"].ToString().Split('|');
        string[] pos = Json_LineData["pos"].ToString().Split('|');
        float rotate = float.Parse(Json_LineData["rotate"].ToString());

        mRaw_ObjIcon.rectTransform.anchoredPosition = new Vector2(float.Parse(pos[0]), float.Parse(pos[1]));
        mRaw_ObjIcon.rectTransform.sizeDelta = new Vector2(float.Parse(size[0]), float.Parse(size[1]));
        // The collider takes the same numbers as the image, e.g. "200|80" makes both 200 by 80, so
        // the collision area matches what is shown.
        sBoxCollider.size = new Vector2(float.Parse(size[0]), float.Parse(size[1]));
        mRaw_ObjIcon.rectTransform.localEulerAngles = new Vector3(0, 0, rotate);
    }
}
