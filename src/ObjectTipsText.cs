/*
 * Instantiates the text tip prefab named by "prefab_name" from UI/Prefab/TipsText. It then
 * optionally moves one child of that prefab to the "pos" given in the record.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ObjectTipsText : EffectWidget
{
    public JsonData Json_LineData;

    private void Start()
    {
        LoadJson(Json_LineData);
    }

    void LoadJson(JsonData Json_LineData)
    {
        string prefab_name = Json_LineData["prefab_name"].ToString();
        try
        {
            GameObject obj = Common.InstantiateDump("UI/Prefab/TipsText/" + prefab_name, gameObject);
            // The template list, matched by prefab name, gives the name of the child to place.
            // List.Find returns null when nothing matches, and the null reference it then causes
            // ends up in the catch below.
            EditStringTemplate mEditStringTemplate = EditStringTemplate.Lis().Find(t => t.PrefabName == prefab_name);
            RectTransform sRectTransform = WJUtils.FindComponent<RectTransform>(obj, mEditStringTemplate.StringTempKey);
            // "pos" is optional; it is applied only when it holds at least two numbers.
            if (((IDictionary)Json_LineData).Contains("pos"))
            {
                string[] pos = Json_LineData["pos"].ToString().Split('|');
                if (pos.Length >= 2)
                {
                    sRectTransform.anchoredPosition = new Vector2(float.Parse(pos[0]), float.Parse(pos[1]));
                }
            }
        }
        catch (Exception)
        {
            Debug.LogError("没有这个物体的预制");
            return;
        }
    }
}
