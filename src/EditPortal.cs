/*
 * Gives each gate its own handle set and shares one EditorLis panel between them, keeping gates
 * and handles in step in both directions. Handle drags write position and angle straight into a
 * gate, and the first gate's drag also updates the panel's angle field. Panel buttons, the angle
 * input and LoadJson change the gates directly, then push the new state back to the handles, which
 * do not follow gate changes on their own. ToJson writes the same keys LoadJson reads, as bare
 * JSON members.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// Level-editor item for a pair of portals. Each gate is moved and rotated by its own handles;
/// centre and mirror act on both gates, the panel's angle input on the first. The texture (the
/// portal colour) has no control here: it is kept from LoadJson and written back.
/// </summary>
public class EditPortal : MonoBehaviour
{
    public ED_Void EveneBtnSelect;

    private RectTransform Portal_01;
    private RectTransform Portal_02;
    private EditFixation Editor_Fixation;
    private EditFixation Editor_Fixation_01;
    private EditorLis sEditorLis;

    private string TextureName = "Editor_Portal";

    /// <summary>
    /// Write-only: shows or hides the panel and both handle sets together, while the gates
    /// themselves stay visible.
    /// </summary>
    public bool IsSelect
    {
        set
        {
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
        // Either gate selects the pair.
        Portal_01 = WJUtils.FindComponent<RectTransform>(gameObject, "Portal_01");
        Portal_01.gameObject.AddComponent<Button>().onClick.AddListener(OnClickSelect);
        Portal_02 = WJUtils.FindComponent<RectTransform>(gameObject, "Portal_02");
        Portal_02.gameObject.AddComponent<Button>().onClick.AddListener(OnClickSelect);

        Editor_Fixation = WJUtils.FindComponent<EditFixation>(gameObject, "Editor_Fixation");
        Editor_Fixation.Event_DragSize += OnChangeSize;
        Editor_Fixation_01 = WJUtils.FindComponent<EditFixation>(gameObject, "Editor_Fixation_01");
        Editor_Fixation_01.Event_DragSize += OnChangeSize_01;

        // Only the first gate's angle is wired to the panel input; the second gate turns through
        // its handles alone.
        sEditorLis = PanelManager.Create<EditorLis>("UI/Prefab/Edit/EditorLis", gameObject, (EditorLis panel) =>
        {
            panel.EditorTypr = EditMapEditor.TagerType.Portal;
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
        // Zeroes x and keeps y, so gates at x 120 and -80 both end at 0, one above the other.
        Portal_01.anchoredPosition = new Vector2(0, Portal_01.anchoredPosition.y);
        Portal_02.anchoredPosition = new Vector2(0, Portal_02.anchoredPosition.y);
        SetSizeStart();
    }

    private void OnClickMirroring()
    {
        // Negates each x about the parent's origin, so a gate at 150 moves to -150; its rotation
        // is left as it was.
        Portal_01.anchoredPosition = new Vector2(Portal_01.anchoredPosition.x * -1, Portal_01.anchoredPosition.y);
        Portal_02.anchoredPosition = new Vector2(Portal_02.anchoredPosition.x * -1, Portal_02.anchoredPosition.y);
        SetSizeStart();
    }

    private void OnChangeAngles01(float angles)
    {
        Portal_01.localEulerAngles = new Vector3(0, 0, angles);
        // Only the first gate's handles are refreshed, because only that gate was turned.
        Editor_Fixation.SetSizeStart(Portal_01.anchoredPosition, Portal_01.sizeDelta, angles);
    }

    /// <summary>
    /// The gates keep their size: only the position and angle of a drag are taken.
    /// </summary>
    private void OnChangeSize(Vector2 p1, Vector2 p2, float p3)
    {
        Portal_01.anchoredPosition = p1;
        Portal_01.localEulerAngles = new Vector3(0, 0, p3);
        // Keeps the panel's angle field in step with drags on the first gate; drags on the second
        // gate have no field to update.
        sEditorLis.ChangeInput01(p3);
    }

    private void OnChangeSize_01(Vector2 p1, Vector2 p2, float p3)
    {
        Portal_02.anchoredPosition = p1;
        Portal_02.localEulerAngles = new Vector3(0, 0, p3);
    }

    private void SetSizeStart()
    {
        // Each gate's own size is passed, so the handles frame the gate without resizing it.
        Editor_Fixation.SetSizeStart(Portal_01.anchoredPosition, Portal_01.sizeDelta, Portal_01.localEulerAngles.z);
        Editor_Fixation_01.SetSizeStart(Portal_02.anchoredPosition, Portal_02.sizeDelta, Portal_02.localEulerAngles.z);
    }
    #endregion

    #region 数据部分
    public void LoadJson(JsonData Json_LineData)
    {
        TextureName = Json_LineData["texture"].ToString();
        // Positions are stored as "x|y" strings and must split into at least two numbers.
        string[] linepos01 = Json_LineData["linepos01"].ToString().Split('|');
        string[] linepos02 = Json_LineData["linepos02"].ToString().Split('|');
        float rotate01 = float.Parse(Json_LineData["rotate01"].ToString());
        float rotate02 = float.Parse(Json_LineData["rotate02"].ToString());

        Portal_01.anchoredPosition = new Vector2(float.Parse(linepos01[0]), float.Parse(linepos01[1]));
        Portal_02.anchoredPosition = new Vector2(float.Parse(linepos02[0]), float.Parse(linepos02[1]));
        Portal_01.localEulerAngles = new Vector3(0, 0, rotate01);
        Portal_02.localEulerAngles = new Vector3(0, 0, rotate02);
        SetSizeStart();
        // Shows the loaded first-gate angle in the panel, matching what its handles now hold.
        sEditorLis.ChangeInput01(Portal_01.localEulerAngles.z);
    }

    public string ToJson()
    {
        string json = "\"name\":\"Edit_Portal\",";
        json += "\"texture\":\"" + TextureName + "\",";
        json += "\"linepos01\":\"" + Portal_01.anchoredPosition.x + "|" + Portal_01.anchoredPosition.y + "\",";
        json += "\"linepos02\":\"" + Portal_02.anchoredPosition.x + "|" + Portal_02.anchoredPosition.y + "\",";
        // Unity returns localEulerAngles.z in 0 to 360, so a gate loaded at -30 is saved as 330.
        json += "\"rotate01\":\"" + Portal_01.localEulerAngles.z + "\",";
        json += "\"rotate02\":\"" + Portal_02.localEulerAngles.z + "\"";
        return json;
    }
    #endregion
}
