/*
 * Gives the character icon and its target one handle set each and shares one EditorLis panel,
 * keeping icons and handles in step in both directions. Handle drags write into the icons. Panel
 * centre and mirror, and LoadJson, change both icons and then call SetSizeStart to push their
 * state back to the handles. The panel's angle field follows the target only. ToJson writes the
 * keys LoadJson reads, as bare JSON members.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// Level-editor item for a spine character and its target. The first handles move the character
/// ("linepos", it has no angle), the second ones move and rotate the target; the panel's angle
/// input turns the target. The spine key "path" has no control here: it is kept from LoadJson and
/// written back. The prefab's DestroySelf button is wired by EditMapEditor.
/// </summary>
public class EditSpine : MonoBehaviour
{
    public ED_Void EveneBtnSelect;

    private RectTransform ObjIcon;
    private RectTransform Sp_Target;
    private EditFixation Editor_Fixation;
    private EditFixation Editor_Fixation_01;
    private EditorLis sEditorLis;

    private string SpinePath = string.Empty;

    public bool IsSelect
    {
        set
        {
            // Write-only: toggles the panel and both handle sets, leaving the character and target
            // visible.
            sEditorLis.gameObject.SetActive(value);
            Editor_Fixation.gameObject.SetActive(value);
            Editor_Fixation_01.gameObject.SetActive(value);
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
        Sp_Target = WJUtils.FindComponent<RectTransform>(gameObject, "sp_target");
        // Selection comes from a separate "btn_select" child, which gets its Button at runtime,
        // not from the icons themselves.
        WJUtils.FindComponent<RectTransform>(gameObject, "btn_select").gameObject.AddComponent<Button>().onClick.AddListener(OnClickSelect);

        Editor_Fixation = WJUtils.FindComponent<EditFixation>(gameObject, "Editor_Fixation");
        Editor_Fixation.Event_DragSize += OnChangeSize;
        Editor_Fixation_01 = WJUtils.FindComponent<EditFixation>(gameObject, "Editor_Fixation_01");
        Editor_Fixation_01.Event_DragSize += OnChangeSize_01;

        sEditorLis = PanelManager.Create<EditorLis>("UI/Prefab/Edit/EditorLis", gameObject, (EditorLis panel) =>
        {
            panel.EditorTypr = EditMapEditor.TagerType.Spine;
            panel.ED_Centered += OnClickCentered;
            panel.ED_Mirroring += OnClickMirroring;
            panel.ED_ChangeRectObj_01 += OnChangeAngles01;
        });
    }

    private void OnClickSelect()
    {
        EveneBtnSelect?.Invoke();
    }
    #endregion

    #region 控制
    private void OnClickCentered()
    {
        ObjIcon.anchoredPosition = new Vector2(0, ObjIcon.anchoredPosition.y);
        // Both x values become 0 and y is kept, so a character at (90, 200) ends at (0, 200).
        Sp_Target.anchoredPosition = new Vector2(0, Sp_Target.anchoredPosition.y);
        SetSizeStart();
    }

    private void OnClickMirroring()
    {
        // Negates x for both, e.g. a target at -60 moves to 60; the target's angle is not
        // mirrored.
        ObjIcon.anchoredPosition = new Vector2(ObjIcon.anchoredPosition.x * -1, ObjIcon.anchoredPosition.y);
        Sp_Target.anchoredPosition = new Vector2(Sp_Target.anchoredPosition.x * -1, Sp_Target.anchoredPosition.y);
        SetSizeStart();
    }

    private void OnChangeAngles01(float angles)
    {
        Sp_Target.localEulerAngles = new Vector3(0, 0, angles);
        // Only the target's handles are refreshed, since the character has no angle.
        Editor_Fixation_01.SetSizeStart(Sp_Target.anchoredPosition, Sp_Target.sizeDelta, angles);
    }

    private void OnChangeSize(Vector2 p1, Vector2 p2, float p3)
    {
        // Only the position is used; the drag's size and angle are dropped because the character
        // keeps its size and is never rotated.
        ObjIcon.anchoredPosition = p1;
    }

    private void OnChangeSize_01(Vector2 p1, Vector2 p2, float p3)
    {
        Sp_Target.anchoredPosition = p1;
        Sp_Target.localEulerAngles = new Vector3(0, 0, p3);
        // The angle field tracks the target, so target drags keep it current.
        sEditorLis.ChangeInput01(p3);
    }

    private void SetSizeStart()
    {
        // The character's handles are always reset at angle 0, matching an icon that is never
        // rotated here.
        Editor_Fixation.SetSizeStart(ObjIcon.anchoredPosition, ObjIcon.sizeDelta, 0);
        Editor_Fixation_01.SetSizeStart(Sp_Target.anchoredPosition, Sp_Target.sizeDelta, Sp_Target.localEulerAngles.z);
    }
    #endregion

    #region 数据部分
    public void LoadJson(JsonData Json_LineData)
    {
        SpinePath = Json_LineData["path"].ToString();
        // LoadJson needs path, linepos, target_pos and target_rot; each position string must split
        // into two numbers on '|'.
        string[] linepos = Json_LineData["linepos"].ToString().Split('|');
        string[] target_pos = Json_LineData["target_pos"].ToString().Split('|');
        float target_rot = float.Parse(Json_LineData["target_rot"].ToString());

        ObjIcon.anchoredPosition = new Vector2(float.Parse(linepos[0]), float.Parse(linepos[1]));
        Sp_Target.anchoredPosition = new Vector2(float.Parse(target_pos[0]), float.Parse(target_pos[1]));
        Sp_Target.localEulerAngles = new Vector3(0, 0, target_rot);
        SetSizeStart();
        // Runs after SetSizeStart so the panel shows the target's loaded angle.
        sEditorLis.ChangeInput01(Sp_Target.localEulerAngles.z);
    }

    public string ToJson()
    {
        string json = "\"name\":\"Edit_Spine\",";
        json += "\"path\":\"" + SpinePath + "\",";
        json += "\"linepos\":\"" + ObjIcon.anchoredPosition.x + "|" + ObjIcon.anchoredPosition.y + "\",";
        json += "\"target_pos\":\"" + Sp_Target.anchoredPosition.x + "|" + Sp_Target.anchoredPosition.y + "\",";
        // localEulerAngles.z comes back in 0 to 360, so a target loaded at -45 is saved as 315.
        json += "\"target_rot\":\"" + Sp_Target.localEulerAngles.z + "\"";
        return json;
    }
    #endregion
}
