using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// Anti-gravity zone: every body inside its trigger is pushed upward each physics step, harder
/// than gravity pulls it down, so it rises instead of falling.
/// </summary>
public class ObjectAntigravity : EffectWidget
{
    public JsonData Json_LineData;

    /// <summary>
    /// Upward force per unit of mass, above gravity's 9.81.
    /// </summary>
    const float Lift = 20;

    RectTransform ObjIcon;
    BoxCollider2D sBoxCollider;

    /// <summary>
    /// One entry per collider inside, so a body pushes harder the more of it is in.
    /// </summary>
    List<Rigidbody2D> mLis_Body = new List<Rigidbody2D>();

    protected override void SuperOnAwake()
    {
        base.SuperOnAwake();
        ObjIcon = WJUtils.FindComponent<RectTransform>(gameObject, "ObjIcon");
        sBoxCollider = WJUtils.FindComponent<BoxCollider2D>(gameObject, "ObjIcon");
        ColliderMessage msg = ObjIcon.gameObject.AddComponent<ColliderMessage>();
        msg.ED_TriggerEnter2D += OnEnterZone;
        msg.ED_TriggerExit2D += OnExitZone;
    }

    protected override void SuperOnStart()
    {
        base.SuperOnStart();
        InitData();
    }

    void InitData()
    {
        string[] size = Json_LineData["size"].ToString().Split('|');
        string[] pos = Json_LineData["pos"].ToString().Split('|');
        float rotate = float.Parse(Json_LineData["rotate"].ToString());

        ObjIcon.anchoredPosition = new Vector2(float.Parse(pos[0]), float.Parse(pos[1]));
        ObjIcon.sizeDelta = new Vector2(float.Parse(size[0]), float.Parse(size[1]));
        sBoxCollider.size = ObjIcon.sizeDelta;
        ObjIcon.localEulerAngles = new Vector3(0, 0, rotate);
    }

    /// <summary>
    /// A drawn line enters through one of its segment colliders; its body is the one pushed.
    /// </summary>
    void OnEnterZone(Collider2D other, ColliderMessage self)
    {
        mLis_Body.Add(other.attachedRigidbody);
    }

    void OnExitZone(Collider2D other, ColliderMessage self)
    {
        mLis_Body.Remove(other.attachedRigidbody);
    }

    void FixedUpdate()
    {
        // Scaled by mass, as gravity is, so heavy and light bodies rise alike.
        foreach (Rigidbody2D body in mLis_Body)
        {
            body.AddForce(Vector2.up * Lift * body.mass);
        }
    }
}
