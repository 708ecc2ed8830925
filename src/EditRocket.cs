/*
 * Edit-mode handle for a rocket object that keeps the icon's position and angle in sync with a
 * fixation gizmo and an EditorLis panel. Panel actions (center, mirror, angle input) move the icon
 * and push the new state to the gizmo. Gizmo drags move the icon and push the angle back into the
 * panel. LoadJson and ToJson convert the state to and from a fragment holding "pos" as "x|y" and
 * "rotate".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using LitJson;

public class EditRocket : MonoBehaviour
{
    public ED_Void EveneBtnSelect;

    private RectTransform ObjIcon;
    private EditFixation Editor_Fixation;
    private EditorLis sEditorLis;

    private bool isSelect = true;
    /// <summary>
    /// The setter shows or hides the panel and gizmo together, so it is usable only after Awake has
    /// created both.
    /// </summary>
    public bool IsSelect
    {
        set
        {
            isSelect = value;
            sEditorLis.gameObject.SetActive(isSelect);
            Editor_Fixation.gameObject.SetActive(isSelect);
        }
        get { return isSelect; }
    }

    private void Awake()
    {
        InitUI();
    }
    private void OnClickCentered()
    {
        // Centering zeroes x but keeps y, then resyncs the gizmo so its handles match the icon.
        ObjIcon.anchoredPosition = new Vector2(0, ObjIcon.anchoredPosition.y);
        Editor_Fixation.SetSizeStart(ObjIcon.anchoredPosition, ObjIcon.sizeDelta, ObjIcon.localEulerAngles.z);
    }
    private void OnClickMirroring()
    {
        // Mirrors across the vertical center line: x of 120 becomes -120, y unchanged.
        ObjIcon.anchoredPosition = new Vector2(ObjIcon.anchoredPosition.x * -1, ObjIcon.anchoredPosition.y);
        Editor_Fixation.SetSizeStart(ObjIcon.anchoredPosition, ObjIcon.sizeDelta, ObjIcon.localEulerAngles.z);
    }
    private void OnChangeAngles01(float angles)
    {
        ObjIcon.localEulerAngles = new Vector3(0, 0, angles);
        Editor_Fixation.SetSizeStart(ObjIcon.anchoredPosition, ObjIcon.sizeDelta, angles);
    }

    /// <summary>
    /// Called by gizmo drags. Position and angle come from the gizmo, and the angle is written back
    /// into the panel's input field.
    /// </summary>
    private void OnChangeSize(Vector2 p1, Vector2 p2, float p3)
    {
        ObjIcon.anchoredPosition = p1;
        ObjIcon.localEulerAngles = new Vector3(0, 0, p3);
        sEditorLis.ChangeInput01(p3);
    }

    #region 初始化UI,点击选中

    private void InitUI()
    {
        ObjIcon = WJUtils.FindComponent<RectTransform>(gameObject, "ObjIcon");
        // The Button is added at runtime, so the btn_select object needs none in the prefab.
        WJUtils.FindComponent<RectTransform>(gameObject, "btn_select").gameObject.AddComponent<Button>().onClick.AddListener(OnClickSelect);

        Editor_Fixation = WJUtils.FindComponent<EditFixation>(gameObject, "Editor_Fixation");
        Editor_Fixation.Event_DragSize += OnChangeSize;

        sEditorLis = PanelManager.Create<EditorLis>("UI/Prefab/Edit/EditorLis", gameObject, (EditorLis panel) =>
        {
            panel.EditorTypr = EditMapEditor.TagerType.Rocket;
            panel.ED_Centered += OnClickCentered;
            panel.ED_Mirroring += OnClickMirroring;
            panel.ED_ChangeRectObj_01 += OnChangeAngles01;

        }, PanelManager.CloseType.None, 0.3f, DG.Tweening.Ease.InOutSine, null, 0);
    }
    private void OnClickSelect()
    {
        EveneBtnSelect?.Invoke();
    }

    #endregion

    /// <summary>
    /// Example: "pos" of "120|-40" with "rotate" of "30" places the icon at (120, -40) turned 30
    /// degrees. float.Parse uses the current culture.
    /// </summary>
    public void LoadJson(JsonData Json_LineData)
    {
        string[] ObjPos = Json_LineData["pos"].ToString().Split('|');
        float rotate = float.Parse(Json_LineData["rotate"].ToString());

        ObjIcon.anchoredPosition = new Vector2(float.Parse(ObjPos[0]), float.Parse(ObjPos[1]));
        ObjIcon.localEulerAngles = new Vector3(0, 0, rotate);

        Editor_Fixation.SetSizeStart(ObjIcon.anchoredPosition, ObjIcon.sizeDelta, ObjIcon.localEulerAngles.z);
        sEditorLis.ChangeInput01(ObjIcon.localEulerAngles.z);
    }

    /// <summary>
    /// Returns only the key/value pairs with no surrounding braces. Numbers are written with the
    /// current culture's formatting.
    /// </summary>
    public string ToJson()
    {
        string json = "\"name\":\"Edit_Rocket\",";
        json += "\"pos\":\"" + ObjIcon.anchoredPosition.x + "|" + ObjIcon.anchoredPosition.y + "\",";
        json += "\"rotate\":\"" + ObjIcon.localEulerAngles.z + "\"";

        return json;
    }
}
