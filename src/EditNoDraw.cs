/*
 * Edits a no-draw area in the map editor, which has a position, a size and a rotation. The
 * EditFixation handle reports all three while being dragged, and the EditorLis panel can centre,
 * mirror or set the angle. After each panel change the handle is re-placed so it matches the icon,
 * and after each drag the angle input is updated. LoadJson and ToJson use "x|y" strings for size
 * and position and a number string for rotation.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;
using SBoCha;
using LitJson;

public class EditNoDraw : MonoBehaviour {
    public ED_Void EveneBtnSelect;
    RectTransform ObjIcon;
    LineRenderer Line_Track;
    EditFixation Editor_Fixation;
    BoxCollider2D sBoxCollider2D;
    EditorLis sEditorLis;

    bool isSelect = true;
    public bool IsSelect {
        get {
            return isSelect;
        }
        set {
            isSelect = value;
            // Both editing aids depend on InitUI having run in Awake.
            Editor_Fixation.gameObject.SetActive(isSelect);
            sEditorLis.gameObject.SetActive(isSelect);
        }
    }

    private void Awake() {
        InitUI();
    }
    private void InitUI() {
        ObjIcon = WJUtils.FindComponent<RectTransform>(gameObject, "ObjIcon");
        sBoxCollider2D = WJUtils.FindComponent<BoxCollider2D>(gameObject, "ObjIcon");
        Line_Track = WJUtils.FindComponent<LineRenderer>(gameObject, "Line_Track");
        WJUtils.FindComponent<RectTransform>(gameObject, "btn_select").gameObject.AddComponent<Button>().onClick.AddListener(OnClickSelect);

        Editor_Fixation = WJUtils.FindComponent<EditFixation>(gameObject, "Editor_Fixation");
        Editor_Fixation.Event_DragSize += OnChangeSize;

        sEditorLis = PanelManager.Create<EditorLis>("UI/Prefab/Edit/EditorLis", gameObject, (panel) => {
            panel.EditorTypr = EditMapEditor.TagerType.NoDraw;
            panel.ED_Centered += OnClickCentered;
            panel.ED_Mirroring += OnClickMirroring;
            panel.ED_ChangeRectObj_01 += OnChangeAngles01;
        });
    }
    /// <summary>
    /// 点击 居中 
    /// </summary>
    void OnClickCentered() {
        // Only x is reset, so size and rotation are kept.
        ObjIcon.anchoredPosition = new Vector2(0, ObjIcon.anchoredPosition.y);
        Editor_Fixation.SetSizeStart(ObjIcon.anchoredPosition, ObjIcon.sizeDelta, ObjIcon.localEulerAngles.z);
    }

    /// <summary>
    /// 左右镜像反转
    /// </summary>
    void OnClickMirroring() {
        // Only the position is mirrored. The rotation angle stays the same.
        ObjIcon.anchoredPosition = new Vector2(ObjIcon.anchoredPosition.x * -1, ObjIcon.anchoredPosition.y);
        Editor_Fixation.SetSizeStart(ObjIcon.anchoredPosition, ObjIcon.sizeDelta, ObjIcon.localEulerAngles.z);
    }
    /// <summary>
    /// 改变输入框
    /// </summary>
    void OnChangeAngles01(float angles) {
        // Rotates the icon, then re-places the handle with the same angle so the two stay in line.
        ObjIcon.localEulerAngles = new Vector3(0, 0, angles);
        Editor_Fixation.SetSizeStart(ObjIcon.anchoredPosition, ObjIcon.sizeDelta, angles);
    }
    /// <summary>
    /// 改变Size回调
    /// </summary>
    void OnChangeSize(Vector2 arg0, Vector2 arg1, float arg2) {
        // Applies all three values the handle reports and mirrors the angle into the panel's input
        // field.
        ObjIcon.anchoredPosition = arg0;
        ObjIcon.sizeDelta = arg1;
        ObjIcon.localEulerAngles = new Vector3(0, 0, arg2);
        sEditorLis.ChangeInput01(arg2);
    }
    
    void OnClickSelect() {
        if (EveneBtnSelect!=null) {
            EveneBtnSelect();
        }
    }
    /// <summary>
    /// 加载Json
    /// </summary>
    public void LoadJson(JsonData Json_LineData) {
        string[] size = Json_LineData["size"].ToString().Split('|');
        string[] pos = Json_LineData["pos"].ToString().Split('|');
        // Rotation is stored as a number string, not as "x|y".
        float rotate = float.Parse(Json_LineData["rotate"].ToString());
        ObjIcon.anchoredPosition = new Vector2(float.Parse(pos[0]), float.Parse(pos[1]));
        ObjIcon.sizeDelta = new Vector2(float.Parse(size[0]), float.Parse(size[1]));
        ObjIcon.localEulerAngles = new Vector3(0,0, rotate);
        // The handle is placed from the icon's values after loading. Unity reports the z euler
        // angle in the 0–360 range, so a stored -30 reads back as 330.
        Editor_Fixation.SetSizeStart(ObjIcon.anchoredPosition, ObjIcon.sizeDelta, ObjIcon.localEulerAngles.z);
        sEditorLis.ChangeInput01(ObjIcon.localEulerAngles.z);
    }
    public string ToJson() {
        // For example, a size of 100×40 at (0, 20) with no rotation gives "size":"100|40",
        // "pos":"0|20" and "rotate":"0". There are no surrounding braces.
        string json = "\"name\":\"Edit_NoDraw\",";
        json += "\"size\":\""+ ObjIcon.sizeDelta.x +"|"+ ObjIcon.sizeDelta.y +"\",";
        json += "\"pos\":\"" + ObjIcon.anchoredPosition.x + "|" + ObjIcon.anchoredPosition.y + "\",";
        json += "\"rotate\":\"" + ObjIcon.localEulerAngles.z + "\"";
        return json;
    }
}
