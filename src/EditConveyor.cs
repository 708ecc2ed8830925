/*
 * Edits one conveyor piece through an icon RectTransform, a drag handle (EditFixation) and a
 * property panel (EditorLis). Panel events change the angle or friction, or centre or mirror the
 * icon, and each geometry change re-seeds the handle through SetSizeStart. Handle drags write
 * size, position and angle to the icon and echo the angle to the panel. LoadJson and ToJson carry
 * friction, size, position and rotation as strings. Awake must run InitUI first, because every
 * other method uses the references it fills in.
 */
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class EditConveyor : MonoBehaviour
{
    private RectTransform ObjIcon;

    private RawImageMove sRawImageMove;

    private EditFixation Editor_Fixation;

    private EditorLis sEditorLis;

    private float Friction = 1;

    public ED_Void EveneBtnSelect;

    private bool isSelect = true;

    public bool IsSelect
    {
        get
        {
            return isSelect;
        }

        set
        {
            isSelect = value;
            // Selection shows or hides the panel and the handle together.
            sEditorLis.gameObject.SetActive(isSelect);
            Editor_Fixation.gameObject.SetActive(isSelect);
        }
    }

    #region -- 创建 --
    private void Awake()
    {
        InitUI();
    }

    void InitUI()
    {
        ObjIcon = WJUtils.FindComponent<RectTransform>(this.gameObject, "ObjIcon");

        sRawImageMove = ObjIcon.gameObject.GetComponent<RawImageMove>();
        // The icon's vertical speed is kept at twice the friction, so the default friction of 1
        // gives 2.
        sRawImageMove.VerticalSpeed = 2 * Friction;

        Button btn = WJUtils.FindComponent<RectTransform>(this.gameObject, "btn_select").gameObject.AddComponent<Button>();
        btn.onClick.AddListener(OnClickSelect);

        Editor_Fixation = WJUtils.FindComponent<EditFixation>(this.gameObject, "Editor_Fixation");
        Editor_Fixation.Event_DragSize += OnChangeSize;
        sEditorLis = PanelManager.Create<EditorLis>("UI/Prefab/Edit/EditorLis", this.gameObject, (panel) =>
        {
            panel.EditorTypr = EditMapEditor.TagerType.Conveyor;
            panel.ED_Centered += OnClickCentered;
            panel.ED_Mirroring += OnClickMirroring;
            panel.ED_ChangeRectObj_01 += OnChangeAngles01;
            panel.ED_ChangeRectObj_02 += OnChangeFriction;

            panel.ChangeInput02(Friction);
        });

    }
    #endregion
    #region -- 自动调整 --
    void OnClickCentered()
    {
        ObjIcon.anchoredPosition = new Vector2(0, ObjIcon.anchoredPosition.y);
        // Only x is zeroed and y is kept. The handle is then re-seeded from the icon so the two
        // stay aligned.
        Editor_Fixation.SetSizeStart(ObjIcon.anchoredPosition, ObjIcon.sizeDelta, ObjIcon.localEulerAngles.z);
    }

    void OnClickMirroring()
    {
        // Mirrors the x position about the anchor, so x 120 becomes -120.
        ObjIcon.anchoredPosition = new Vector2(ObjIcon.anchoredPosition.x * -1, ObjIcon.anchoredPosition.y);
        Editor_Fixation.SetSizeStart(ObjIcon.anchoredPosition, ObjIcon.sizeDelta, ObjIcon.localEulerAngles.z);
    }
    #endregion
    #region -- 方向盘 --
    void OnChangeAngles01(float angles)
    {
        ObjIcon.localEulerAngles = new Vector3(0, 0, angles);
        Editor_Fixation.SetSizeStart(ObjIcon.anchoredPosition, ObjIcon.sizeDelta, angles);
    }

    void OnChangeFriction(float friction)
    {
        Friction = friction;
        sRawImageMove.VerticalSpeed = 2 * Friction;

        // Writes the stored value back to the panel's second input.
        sEditorLis.ChangeInput02(Friction);
    }
    #endregion
    #region -- 方向盘 --
    /// <summary>
    /// The arguments are position (p1), size (p2) and angle (p3). The handle is the source here, so
    /// SetSizeStart is not called back.
    /// </summary>
    void OnChangeSize(Vector2 p1, Vector2 p2, float p3)
    {
        ObjIcon.sizeDelta = p2;
        ObjIcon.anchoredPosition = p1;
        ObjIcon.localEulerAngles = new Vector3(0, 0, p3);
        sEditorLis.ChangeInput01(p3);
    }
    #endregion
    #region -- 选中 --
    void OnClickSelect()
    {
        if (EveneBtnSelect != null)
            EveneBtnSelect();
    }
    #endregion
    #region -- 读取 --
    public void LoadJson(JsonData Json_LineData)
    {
        // Size and pos are "x|y" pairs as ToJson writes them. A value without '|' or a non-numeric
        // part throws.
        string[] Size = Json_LineData["size"].ToString().Split('|');
        string[] Pos = Json_LineData["pos"].ToString().Split('|');
        float rotate = float.Parse(Json_LineData["rotate"].ToString());
        float friction = float.Parse(Json_LineData["friction"].ToString());

        // Friction goes first so the icon speed and the panel update with it.
        OnChangeFriction(friction);

        ObjIcon.sizeDelta = new Vector2(float.Parse(Size[0]), float.Parse(Size[1]));
        ObjIcon.anchoredPosition = new Vector2(float.Parse(Pos[0]), float.Parse(Pos[1]));
        ObjIcon.localEulerAngles = new Vector3(0, 0, rotate);

        Editor_Fixation.SetSizeStart(ObjIcon.anchoredPosition, ObjIcon.sizeDelta, ObjIcon.localEulerAngles.z);

        sEditorLis.ChangeInput01(ObjIcon.localEulerAngles.z);
        sEditorLis.ChangeInput02(Friction);
    }
    #endregion
    #region -- ToJson --
    public string ToJson()
    {
        // The members are written without outer braces, so the caller must wrap them. Each number
        // is quoted, and LoadJson parses it back from its string.
        string Json = "\"name\":\"Edit_Conveyor\",";
        Json += "\"friction\":\"" + Friction + "\",";
        Json += "\"size\":\"" + ObjIcon.sizeDelta.x + "|" + ObjIcon.sizeDelta.y + "\",";
        Json += "\"pos\":\"" + ObjIcon.anchoredPosition.x + "|" + ObjIcon.anchoredPosition.y + "\",";
        // Unity reports localEulerAngles.z in the range 0 to 360, so a rotation loaded as -90 is
        // saved as 270.
        Json += "\"rotate\":\"" + ObjIcon.localEulerAngles.z + "\"";
        return Json;
    }
    #endregion
}
