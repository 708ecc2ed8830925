/*
 * Places a hinge point from the "pos" value and connects its HingeJoint2D on ObjIcon to a line
 * body given through SetTriggerLine.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using LitJson;

public class ObjectMountPoint : EffectWidget
{
    public JsonData Json_LineData;

    HingeJoint2D sHingeJoint2D;
    Rigidbody2D LineRigidbody;

    protected override void SuperOnAwake()
    {
        base.SuperOnAwake();
        sHingeJoint2D = WJUtils.FindComponent<HingeJoint2D>(gameObject, "ObjIcon");
    }

    protected override void SuperOnStart()
    {
        base.SuperOnStart();
        InitData();
    }

    public void SetTriggerLine(Rigidbody2D line)
    {
        // Only the first line is attached; later calls return early, so the hinge never switches
        // to another body.
        if (LineRigidbody != null) return;

        LineRigidbody = line;
        sHingeJoint2D.connectedBody = line;
    }

    public void InitData()
    {
        string[] pos = Json_LineData["pos"].ToString().Split('|');

        RectTransform rIcon = WJUtils.FindComponent<RectTransform>(gameObject, "ObjIcon");

        rIcon.anchoredPosition = new Vector2(float.Parse(pos[0]), float.Parse(pos[1]));
    }
}
