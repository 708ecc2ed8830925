using System;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// Level-editor item for a scene prefab: the name typed in PrefabName picks
/// UI/Prefab/ScenePrefab/P_&lt;name&gt;, shown under the icon, which is moved and rotated.
/// The rotation is saved as "rot".
/// </summary>
public class EditPrefab : MonoBehaviour
{
    public ED_Void EveneBtnSelect;

    private RectTransform ObjIcon;
    private EditFixation Editor_Fixation;
    private EditorLis sEditorLis;
    private InputField Input_PrefabName;

    private GameObject ScenePrefab;
    private string ScenePrefabName = string.Empty;

    public bool IsSelect
    {
        set
        {
            Input_PrefabName.gameObject.SetActive(value);
            sEditorLis.gameObject.SetActive(value);
            Editor_Fixation.gameObject.SetActive(value);
        }
    }

    private void Awake()
    {
        InitUI();
    }

    #region 初始化UI,点击选中
    private void InitUI()
    {
        ObjIcon = WJUtils.FindComponent<RectTransform>(gameObject, "ObjIcon");
        WJUtils.FindComponent<RectTransform>(gameObject, "btn_select").gameObject.AddComponent<Button>().onClick.AddListener(OnClickSelect);

        Input_PrefabName = WJUtils.FindComponent<InputField>(gameObject, "PrefabName");
        Input_PrefabName.onEndEdit.AddListener(ChangePrefab);

        Editor_Fixation = WJUtils.FindComponent<EditFixation>(gameObject, "Editor_Fixation");
        Editor_Fixation.Event_DragSize += OnChangeSize;

        sEditorLis = PanelManager.Create<EditorLis>("UI/Prefab/Edit/EditorLis", gameObject, (EditorLis panel) =>
        {
            panel.EditorTypr = EditMapEditor.TagerType.Prefab;
            panel.ED_Centered += OnClickCentered;
            panel.ED_Mirroring += OnClickMirroring;
            panel.ED_ChangeRectObj_01 += OnChangeAngles01;
        });
    }

    private void OnClickSelect()
    {
        EveneBtnSelect?.Invoke();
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
    #endregion

    #region 控制
    private void OnClickCentered()
    {
        ObjIcon.anchoredPosition = new Vector2(0, ObjIcon.anchoredPosition.y);
        Editor_Fixation.SetSizeStart(ObjIcon.anchoredPosition, ObjIcon.sizeDelta, ObjIcon.localEulerAngles.z);
    }

    private void OnClickMirroring()
    {
        ObjIcon.anchoredPosition = new Vector2(ObjIcon.anchoredPosition.x * -1, ObjIcon.anchoredPosition.y);
        Editor_Fixation.SetSizeStart(ObjIcon.anchoredPosition, ObjIcon.sizeDelta, ObjIcon.localEulerAngles.z);
    }

    private void OnChangeAngles01(float angles)
    {
        ObjIcon.localEulerAngles = new Vector3(0, 0, angles);
        Editor_Fixation.SetSizeStart(ObjIcon.anchoredPosition, ObjIcon.sizeDelta, angles);
    }

    private void OnChangeSize(Vector2 p1, Vector2 p2, float p3)
    {
        ObjIcon.anchoredPosition = p1;
        ObjIcon.localEulerAngles = new Vector3(0, 0, p3);
        sEditorLis.ChangeInput01(p3);
    }
    #endregion

    #region 数据部分
    public void LoadJson(JsonData Json_LineData)
    {
        string prefab_name = Json_LineData["prefab_name"].ToString();
        string[] pos = Json_LineData["pos"].ToString().Split('|');
        float rot = float.Parse(Json_LineData["rot"].ToString());

        ChangePrefab(prefab_name);
        ObjIcon.anchoredPosition = new Vector2(float.Parse(pos[0]), float.Parse(pos[1]));
        ObjIcon.localEulerAngles = new Vector3(0, 0, rot);
        Editor_Fixation.SetSizeStart(ObjIcon.anchoredPosition, ObjIcon.sizeDelta, ObjIcon.localEulerAngles.z);
        sEditorLis.ChangeInput01(ObjIcon.localEulerAngles.z);
    }

    public string ToJson()
    {
        string json = "\"name\":\"Edit_Prefab\",";
        json += "\"prefab_name\":\"" + ScenePrefabName + "\",";
        json += "\"pos\":\"" + ObjIcon.anchoredPosition.x + "|" + ObjIcon.anchoredPosition.y + "\",";
        json += "\"rot\":\"" + ObjIcon.localEulerAngles.z + "\"";
        return json;
    }
    #endregion
}
