using System;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// Level-editor item for a scene prefab: the name typed in PrefabName picks
/// UI/Prefab/ScenePrefab/P_&lt;name&gt;, shown under the icon, which is moved and rotated as a
/// fixed block is. The rotation is saved as "rot".
/// </summary>
public class EditPrefab : EditFix
{
    private InputField Input_PrefabName;

    private GameObject ScenePrefab;
    private string ScenePrefabName = string.Empty;

    public override bool IsSelect
    {
        set
        {
            Input_PrefabName.gameObject.SetActive(value);
            base.IsSelect = value;
        }
    }

    protected override void Awake()
    {
        mTagerType = EditMapEditor.TagerType.Prefab;
        base.Awake();
        Input_PrefabName = WJUtils.FindComponent<InputField>(gameObject, "PrefabName");
        Input_PrefabName.onEndEdit.AddListener(ChangePrefab);
    }

    /// <summary>
    /// Replaces the shown prefab. The name is kept even when no such prefab exists, as the level
    /// piece only logs that case too.
    /// </summary>
    private void ChangePrefab(string prefab_name)
    {
        if (ScenePrefab != null)
        {
            Destroy(ScenePrefab);
        }
        Input_PrefabName.text = prefab_name;
        ScenePrefabName = prefab_name;
        try
        {
            ScenePrefab = Common.InstantiateDump("UI/Prefab/ScenePrefab/P_" + prefab_name, ObjIcon.gameObject);
        }
        catch (Exception)
        {
            Debug.LogError("没有这个物体的预制");
        }
    }

    #region 数据部分
    public override void LoadJson(JsonData Json_LineData)
    {
        string prefab_name = Json_LineData["prefab_name"].ToString();
        string[] pos = Json_LineData["pos"].ToString().Split('|');
        float rot = float.Parse(Json_LineData["rot"].ToString());

        ChangePrefab(prefab_name);
        Place(pos, rot);
    }

    public override string ToJson()
    {
        string json = "\"name\":\"Edit_Prefab\",";
        json += "\"prefab_name\":\"" + ScenePrefabName + "\",";
        json += "\"pos\":\"" + ObjIcon.anchoredPosition.x + "|" + ObjIcon.anchoredPosition.y + "\",";
        json += "\"rot\":\"" + ObjIcon.localEulerAngles.z + "\"";
        return json;
    }
    #endregion
}
