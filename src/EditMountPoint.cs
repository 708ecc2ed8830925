/*
 * Edits a mount point in the map editor, which carries only a position. Dragging the EditFixation
 * handle moves the icon, while the centre and mirror buttons in the EditorLis panel move the icon
 * and then re-place the handle. The handle is always given a fixed 100×100 size. LoadJson and
 * ToJson read and write the position as an "x|y" string.
 */
using UnityEngine;
using LitJson;
using UnityEngine.UI;

public class EditMountPoint : MonoBehaviour {
    public ED_Void EveneBtnSelect;
    RectTransform ObjIcon;
    EditFixation Editor_Fixation;
    EditorLis sEditorLis;

    /// <summary>
    /// The setter uses sEditorLis and Editor_Fixation, which only exist after Awake has run InitUI.
    /// </summary>
    bool isSelect = true;
    public bool IsSelect {
        get {
            return isSelect;
        }
        set {
            isSelect = value;
            sEditorLis.gameObject.SetActive(isSelect);
            Editor_Fixation.gameObject.SetActive(isSelect);
        }
    }

    private void Awake() {
        InitUI();
    }
    /// <summary>
    /// 初始化 UI
    /// </summary>
    private void InitUI() {
        ObjIcon = WJUtils.FindComponent<RectTransform>(gameObject, "ObjIcon");

        WJUtils.FindComponent<RectTransform>(gameObject, "btn_select").gameObject.AddComponent<Button>().onClick.AddListener(OnClickSelect);

        Editor_Fixation = WJUtils.FindComponent<EditFixation>(gameObject, "Editor_Fixation");
        Editor_Fixation.Event_DragSize += OnChangeSize;

        sEditorLis = PanelManager.Create<EditorLis>("UI/Prefab/Edit/EditorLis", gameObject, (panel) => {
            panel.EditorTypr = EditMapEditor.TagerType.MountPoint;
            panel.ED_Centered += OnClickCentered;
            panel.ED_Mirroring += OnClickMirroring;
        });
    }
    /// <summary>
    /// 点击 居中 
    /// </summary>
    void OnClickCentered() {
        // Only x is reset, so the point moves onto the vertical centre line and keeps its height.
        ObjIcon.anchoredPosition = new Vector2(0, ObjIcon.anchoredPosition.y);
        Editor_Fixation.SetSizeStart(ObjIcon.anchoredPosition, new Vector2(100, 100), ObjIcon.localEulerAngles.z);
    }
    /// <summary>
    /// 左右镜像反转
    /// </summary>
    void OnClickMirroring() {
        // Negating x mirrors the point across the vertical centre line. For example, (30, 50)
        // becomes (-30, 50).
        ObjIcon.anchoredPosition = new Vector2(ObjIcon.anchoredPosition.x * -1, ObjIcon.anchoredPosition.y);
        Editor_Fixation.SetSizeStart(ObjIcon.anchoredPosition, new Vector2(100, 100), ObjIcon.localEulerAngles.z);
    }
    /// <summary>
    /// Only the position is applied, and the size the handle reports is ignored. The angle is shown
    /// in the panel's input field without rotating the icon.
    /// </summary>
    void OnChangeSize(Vector2 arg0, Vector2 arg1, float arg2) {
        ObjIcon.anchoredPosition = arg0;
        sEditorLis.ChangeInput01(arg2);
    }
    void OnClickSelect() {
        if (EveneBtnSelect != null) {
            EveneBtnSelect();
        }
    }
    /// <summary>
    /// 加载Json
    /// </summary>
    public void LoadJson(JsonData Json_LineData) {
        // Expects "pos" as "x|y", for example "12.5|-40".
        string[] pos = Json_LineData["pos"].ToString().Split('|');
        ObjIcon.anchoredPosition = new Vector2(float.Parse(pos[0]), float.Parse(pos[1]));
        Editor_Fixation.SetSizeStart(ObjIcon.anchoredPosition, new Vector2(100, 100), ObjIcon.localEulerAngles.z);
        sEditorLis.ChangeInput01(ObjIcon.localEulerAngles.z);
    }
    public string ToJson() {
        // Returns the fields without surrounding braces, so the caller must wrap the result into a
        // JSON object.
        string json = "\"name\":\"Edit_MountPoint\",";
        json += "\"pos\":\"" + ObjIcon.anchoredPosition.x + "|" + ObjIcon.anchoredPosition.y + "\"";
        return json;
    }
}
