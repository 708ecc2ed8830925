using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// Air fan: the area in front of the fan blows every body inside it along the fan's local right
/// axis each physics step.
/// </summary>
public class ObjectAirFan : EffectWidget
{
    public JsonData Json_LineData;

    /// <summary>
    /// Wind force on a body; lighter bodies are blown faster.
    /// </summary>
    const float Wind = 20;

    RectTransform ObjIcon;
    RectTransform ObjArea;
    BoxCollider2D sBoxCollider;

    /// <summary>
    /// One entry per collider inside, so a body pushes harder the more of it is in.
    /// </summary>
    List<Rigidbody2D> mLis_Body = new List<Rigidbody2D>();

    protected override void SuperOnAwake()
    {
        base.SuperOnAwake();
        ObjIcon = WJUtils.FindComponent<RectTransform>(gameObject, "ObjIcon");
        ObjArea = WJUtils.FindComponent<RectTransform>(gameObject, "area");
        sBoxCollider = WJUtils.FindComponent<BoxCollider2D>(gameObject, "area");
        ColliderMessage msg = ObjArea.gameObject.AddComponent<ColliderMessage>();
        msg.ED_TriggerEnter2D += OnEnterArea;
        msg.ED_TriggerExit2D += OnExitArea;
    }

    protected override void SuperOnStart()
    {
        base.SuperOnStart();
        InitData();
    }

    /// <summary>
    /// "area" is the blown area's size, "pos" and "rotate" place the fan; the area sits inside the
    /// fan, so it turns with it.
    /// </summary>
    void InitData()
    {
        string[] area = Json_LineData["area"].ToString().Split('|');
        string[] pos = Json_LineData["pos"].ToString().Split('|');
        float rotate = float.Parse(Json_LineData["rotate"].ToString());

        ObjArea.sizeDelta = new Vector2(float.Parse(area[0]), float.Parse(area[1]));
        // The area starts at the fan and reaches its full width along the blowing direction.
        ObjArea.anchoredPosition = new Vector2(ObjArea.sizeDelta.x * 0.5f, 0);
        sBoxCollider.size = ObjArea.sizeDelta;

        ObjIcon.anchoredPosition = new Vector2(float.Parse(pos[0]), float.Parse(pos[1]));
        ObjIcon.localEulerAngles = new Vector3(0, 0, rotate);
    }

    void OnEnterArea(Collider2D other, ColliderMessage self)
    {
        mLis_Body.Add(other.attachedRigidbody);
    }

    void OnExitArea(Collider2D other, ColliderMessage self)
    {
        mLis_Body.Remove(other.attachedRigidbody);
    }

    void FixedUpdate()
    {
        foreach (Rigidbody2D body in mLis_Body)
        {
            body.AddForce(ObjIcon.transform.right * Wind);
        }
    }
}
