/*
 * Keeps a template rocket "ObjRocket", positioned from JSON, and one live clone ready to fire.
 * When SetTriggerLine hands a line to that ready clone, a new clone is made to take its place.
 * InitData moves the template, so it runs before the first clone in SuperOnStart.
 */
using System;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class ObjectRocket : EffectWidget
{
    public JsonData Json_LineData;
    RocketMove RocketMoveModel;
    RocketMove ReadyRocket;
    #region override
    protected override void SuperOnAwake()
    {
        base.SuperOnAwake();
        RocketMoveModel = WJUtils.FindComponent<RocketMove>(gameObject, "ObjRocket");
    }
    protected override void SuperOnStart()
    {
        base.SuperOnStart();
        InitData();
        InstantiateRocket();
    }
    #endregion

    #region 实例化火箭预制体，并设置本实例化火箭的触发线
    void InstantiateRocket()
    {
        // The clone is parented to this object and activated regardless of the template's own
        // active state.
        ReadyRocket = GameObject.Instantiate(RocketMoveModel, transform);
        ReadyRocket.gameObject.SetActive(true);
    }
    public void SetTriggerLine(Rigidbody2D line)
    {
        // After this the previous clone keeps its line and ReadyRocket points to the new one.
        ReadyRocket.SetTriggerLine(line);
        InstantiateRocket();
    }
    #endregion

    #region 初始化数据
    public void InitData()
    {
        string[] strPos = Json_LineData["pos"].ToString().Split('|');
        float rotate = float.Parse(Json_LineData["rotate"].ToString());
        // The template is moved, not the clones, so only clones made afterwards start at this
        // position.
        RectTransform rect = RocketMoveModel.GetComponent<RectTransform>();
        rect.anchoredPosition = new Vector2(float.Parse(strPos[0]), float.Parse(strPos[1]));
        rect.transform.localEulerAngles = new Vector3(0, 0, rotate);
    }
    #endregion
}
