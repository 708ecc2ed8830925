/*
 * Places a fixed object on its ObjIcon child from Json_LineData's "pos" ("x|y") and "rotate"
 * values. The icon is found in SuperOnAwake before SuperOnStart runs InitData, and OpenRigidbody
 * can later hand the icon to physics.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using LitJson;

class ObjectFix : EffectWidget
{
    public JsonData Json_LineData;

    public RectTransform ObjIcon;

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
        ObjIcon = WJUtils.FindComponent<RectTransform>(gameObject, "ObjIcon");
    }

    public void InitData()
    {
        string[] pos = Json_LineData["pos"].ToString().Split('|');

        float rotate = float.Parse(Json_LineData["rotate"].ToString());

        ObjIcon.anchoredPosition = new Vector2(float.Parse(pos[0]), float.Parse(pos[1]));
        ObjIcon.localEulerAngles = new Vector3(0, 0, rotate);
    }

    /// <summary>
    /// Switches ObjIcon's Rigidbody2D to Dynamic so physics starts moving it; without a Rigidbody2D
    /// it returns and the object stays put.
    /// </summary>
    public void OpenRigidbody()
    {
        Rigidbody2D rigidbody2d = this.ObjIcon.gameObject.GetComponent<Rigidbody2D>();
        if (rigidbody2d == null)
        {
            return;
        }
        rigidbody2d.bodyType = RigidbodyType2D.Dynamic;
    }
}
