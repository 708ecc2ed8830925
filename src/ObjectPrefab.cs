/*
 * Spawns one scene prefab as a child, loaded from "UI/Prefab/ScenePrefab/P_" plus the JSON
 * "prefab_name", placed at "pos" ("x|y") and rotated about z by "rot" degrees.
 */
using System;
using UnityEngine;
using LitJson;

public class ObjectPrefab : EffectWidget
{
    public JsonData Json_LineData;

    void Start()
    {
        LoadJson(Json_LineData);
    }
    #region LoadJson
    void LoadJson(JsonData Json_LineData)
    {
        string prefab_name = Json_LineData["prefab_name"].ToString();
        string[] strPos = Json_LineData["pos"].ToString().Split('|');
        string strRot = Json_LineData["rot"].ToString();

        // A failed load or bad number inside here is logged rather than thrown; missing JSON keys
        // read above still throw.
        try
        {
            GameObject prefab = Common.InstantiateDump("UI/Prefab/ScenePrefab/P_" + prefab_name, gameObject);
            prefab.transform.localPosition = new Vector2(float.Parse(strPos[0]), float.Parse(strPos[1]));
            prefab.transform.localEulerAngles = new Vector3(0, 0, float.Parse(strRot));
        }
        catch (Exception e)
        {
            Debug.LogError("没有这个物体的预制: " + e.Message);
        }

    }
    #endregion
}
