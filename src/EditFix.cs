/*
 * Two paths keep the icon, the handles and the panel in step. Panel actions (centre, mirror, angle
 * input) change ObjIcon and then push its layout to the handles through SetSizeStart. Handle drags
 * go the other way: they update ObjIcon and write the angle back into the panel's first input. The
 * select button only raises EveneBtnSelect. LoadJson and ToJson round-trip "pos" as "x|y" and
 * "rotate" as a number in a string.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// Level-editor item for a fixed block. EditMapEditor adds it to an "Edit_FixNN" prefab and sets
/// Sname after Awake; Sname is the prefab name, written back as "name". The pig, the coin pile and
/// the scene prefab are the same item under their own names.
/// </summary>
public class EditFix : MonoBehaviour
{
    public ED_Void EveneBtnSelect;
    public string Sname;

    /// <summary>
    /// The panel setup in InitUI reads this, so a subclass sets it before calling base.Awake, as
    /// EditFallCoin does.
    /// </summary>
    protected EditMapEditor.TagerType mTagerType = EditMapEditor.TagerType.Fix;
    protected RectTransform ObjIcon;
    private EditFixation Editor_Fixation;
    protected EditorLis sEditorLis;

    /// <summary>
    /// Write-only: it shows or hides the panel and the handles together.
    /// </summary>
    public virtual bool IsSelect
    {
        set
        {
            sEditorLis.gameObject.SetActive(value);
            Editor_Fixation.gameObject.SetActive(value);
        }
    }

    protected virtual void Awake()
    {
        InitUI();
    }

    #region 初始化UI,点击选中
    private void InitUI()
    {
        ObjIcon = WJUtils.FindComponent<RectTransform>(gameObject, "ObjIcon");
        WJUtils.FindComponent<RectTransform>(gameObject, "btn_select").gameObject.AddComponent<Button>().onClick.AddListener(OnClickSelect);

        Editor_Fixation = WJUtils.FindComponent<EditFixation>(gameObject, "Editor_Fixation");
        Editor_Fixation.Event_DragSize += OnChangeSize;

        sEditorLis = PanelManager.Create<EditorLis>("UI/Prefab/Edit/EditorLis", gameObject, (EditorLis panel) =>
        {
            panel.EditorTypr = mTagerType;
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
        // Without this push the handle frame would stay at the old spot, and the next drag would
        // start from there.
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
        // The angle is passed as given rather than read back, because localEulerAngles comes back
        // normalised to 0–360 (for example, -30 reads as 330).
        Editor_Fixation.SetSizeStart(ObjIcon.anchoredPosition, ObjIcon.sizeDelta, angles);
    }

    /// <summary>
    /// The block keeps its size: only the position and angle of a drag are taken.
    /// </summary>
    private void OnChangeSize(Vector2 p1, Vector2 p2, float p3)
    {
        // The dragged size p2 is ignored; the panel's first input is updated to show the new
        // angle.
        ObjIcon.anchoredPosition = p1;
        ObjIcon.localEulerAngles = new Vector3(0, 0, p3);
        sEditorLis.ChangeInput01(p3);
    }
    #endregion

    #region 数据部分
    public virtual void LoadJson(JsonData Json_LineData)
    {
        // "pos" is "x|y", so "120|-40" gives (120, -40); float.Parse here follows the current
        // culture.
        string[] pos = Json_LineData["pos"].ToString().Split('|');
        float rotate = float.Parse(Json_LineData["rotate"].ToString());
        Place(pos, rotate);
    }

    /// <summary>
    /// Sets the icon first, then the handles and the panel from it, so all three agree; it is
    /// protected so a subclass can place the icon from its own keys.
    /// </summary>
    protected void Place(string[] pos, float rotate)
    {
        ObjIcon.anchoredPosition = new Vector2(float.Parse(pos[0]), float.Parse(pos[1]));
        ObjIcon.localEulerAngles = new Vector3(0, 0, rotate);
        Editor_Fixation.SetSizeStart(ObjIcon.anchoredPosition, ObjIcon.sizeDelta, ObjIcon.localEulerAngles.z);
        sEditorLis.ChangeInput01(ObjIcon.localEulerAngles.z);
    }

    public virtual string ToJson()
    {
        // Only members, with no braces, so a subclass can append ",key:value", as EditFallCoin
        // does with CoinCount.
        string json = "\"name\":\"" + Sname + "\",";
        json += "\"pos\":\"" + ObjIcon.anchoredPosition.x + "|" + ObjIcon.anchoredPosition.y + "\",";
        json += "\"rotate\":\"" + ObjIcon.localEulerAngles.z + "\"";
        return json;
    }
    #endregion
}
