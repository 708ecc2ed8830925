/*
 * Pushes bodies along a conveyor surface. While something stays in contact with the collider_top
 * child, it receives a force along ObjIcon's local right axis, so the configured rotation sets the
 * push direction. SuperOnAwake finds the icon and subscribes the collision handler. SuperOnStart
 * then reads Json_LineData to size, place and rotate the icon and to store the friction factor
 * that scales both the force and the belt texture speed. Json_LineData must be assigned before
 * Start, because InitData reads its keys without checks.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using LitJson;

public class ObjectConveyor : EffectWidget
{
    public JsonData Json_LineData;

    RectTransform ObjIcon;

    /// <summary>
    /// Multiplier for every push; it stays 1 until InitData overwrites it from the "friction" key.
    /// </summary>
    float Friction = 1;

    protected override void SuperOnAwake()
    {
        base.SuperOnAwake();
        InitUI();
    }

    void InitUI()
    {
        ObjIcon = WJUtils.FindComponent<RectTransform>(gameObject, "ObjIcon");
        ColliderMessage topMsg = WJUtils.FindComponent<ColliderMessage>(gameObject, "collider_top");
        topMsg.ED_CollisionStay2D += OnCollideConveyor;
    }

    /// <summary>
    /// Runs on every physics step of contact, so the force adds up over time. The scale depends on
    /// what touched: 0.05 for player balls and gravity solids, 0.01 for drawn lines, 0.005 for line
    /// parts. With friction 2 a player ball gets 0.1 per step.
    /// </summary>
    void OnCollideConveyor(Collision2D ball, ColliderMessage p2)
    {
        var msg = ball.gameObject.GetComponent<ColliderMessage>();
        if (msg != null)
        {
            if (msg.mColliderType == ColliderMessage.ColliderType.PlayerBall)
            {
                ball.gameObject.GetComponent<Rigidbody2D>().AddForce(ObjIcon.transform.right * 0.05f * Friction);
            }
            else if (msg.mColliderType == ColliderMessage.ColliderType.GravitySolid)
            {
                ball.gameObject.GetComponent<Rigidbody2D>().AddForce(ObjIcon.transform.right * 0.05f * Friction);
            }
            else if (msg.mColliderType == ColliderMessage.ColliderType.Line)
            {
                ball.gameObject.GetComponent<Rigidbody2D>().AddForce(ObjIcon.transform.right * 0.01f * Friction);
            }
        }
        else
        {
            // Objects without their own ColliderMessage and named cc2d or DrawStart are treated as
            // parts of a line; the force goes to the parent's Rigidbody2D, so the whole parent
            // body moves.
            if (ball.gameObject.name == "cc2d" || ball.gameObject.name == "DrawStart")
            {
                msg = ball.transform.parent.gameObject.GetComponent<ColliderMessage>();
                if (msg.mColliderType == ColliderMessage.ColliderType.Line)
                {
                    ball.transform.parent.gameObject.GetComponent<Rigidbody2D>().AddForce(ObjIcon.transform.right * 0.005f * Friction);
                }
            }
        }
    }

    protected override void SuperOnStart()
    {
        base.SuperOnStart();
        InitData();
    }

    public void InitData()
    {
        // Keys hold "x|y" strings, e.g. "300|40" gives (300, 40).
        string[] size = Json_LineData["size"].ToString().Split('|');
        string[] pos = Json_LineData["pos"].ToString().Split('|');
        float rotate = float.Parse(Json_LineData["rotate"].ToString());
        float friction = float.Parse(Json_LineData["friction"].ToString());

        ObjIcon.sizeDelta = new Vector2(float.Parse(size[0]), float.Parse(size[1]));
        ObjIcon.anchoredPosition = new Vector2(float.Parse(pos[0]), float.Parse(pos[1]));
        ObjIcon.localEulerAngles = new Vector3(0, 0, rotate);

        BoxCollider2D topCollider = WJUtils.FindComponent<BoxCollider2D>(gameObject, "collider_top");
        // Runs after ObjIcon is resized, so the collider takes the collider_top rect as it stands
        // after that change.
        topCollider.size = WJUtils.FindComponent<RectTransform>(gameObject, "collider_top").rect.size;

        Friction = friction;
        // Texture scroll speed follows friction: friction 1.5 gives a speed of 3.
        ObjIcon.gameObject.GetComponent<RawImageMove>().VerticalSpeed = 2 * Friction;
    }
}
