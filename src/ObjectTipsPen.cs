/*
 * Instantiates the tip prefab named by "prefab_name" from UI/Prefab/TipsPen and plays the animator
 * state with the same name.
 */
using System;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ObjectTipsPen : EffectWidget
{
    public JsonData Json_LineData;

    /// <summary>
    /// Uses Unity's Start directly instead of the SuperOnStart hook.
    /// </summary>
    private void Start()
    {
        LoadJson(Json_LineData);
    }

    private void LoadJson(JsonData Json_LineData)
    {
        string prefab_name = Json_LineData["prefab_name"].ToString();
        // Any exception from loading or playing is logged and then dropped, so the widget stays
        // empty.
        try
        {
            GameObject obj = Common.InstantiateDump("UI/Prefab/TipsPen/" + prefab_name, gameObject);
            Animator animator = obj.GetComponent<Animator>();
            animator.Play(prefab_name);
        }
        catch (Exception)
        {
            Debug.LogError("没有这个物体的预制");
            return;
        }
    }
}
