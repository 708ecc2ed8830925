/*
 * Shows a line sprite whose position, size and rotation are edited and saved to a JSON fragment.
 * Dragging the EditFixation handle runs OnChangeSize, which applies the new rect to ObjIcon and
 * updates the EditorLis angle input. Panel actions for centering, mirroring and angle change
 * ObjIcon first, then call SetSizeStart so the handle matches the icon again. Awake must run
 * before IsSelect, LoadJson or ToJson is used, because they all read the fields it fills.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class EditTipsArc : MonoBehaviour
{
    public ED_Void EveneBtnSelect;

    private Image           ObjIcon;
    private RectTransform   RectEditor;
    private RectTransform   TrackContent;       // 贴图列表
    private RectTransform   TrackModel;         // 贴图模板
    private EditFixation    Editor_Fixation;    // 编辑器
    private EditorLis       sEditorLis;         // 选项

    private Button          Btn_Icon_image;     // 按钮

    private string TextureName = "curvebig";    // 线条贴图名
    private bool isSelect = true;

    public bool IsSelect
    {
        get
        {
            return isSelect;
        }

        set
        {
            // Selected shows the handle, the editor rect and the panel, and disables the icon
            // button. Deselected hides them and makes the icon clickable, so it can be selected
            // again.
            isSelect = value;
            Btn_Icon_image.interactable = !isSelect;
            RectEditor.gameObject.SetActive(isSelect);
            Editor_Fixation.gameObject.SetActive(isSelect);
            sEditorLis.gameObject.SetActive(isSelect);
        }
    }

    void Awake()
    {
        ObjIcon         = WJUtils.FindComponent<Image>(this.gameObject, "ObjIcon");
        // The Button is added at runtime so that a click on the sprite raises EveneBtnSelect
        // through OnClickSelect.
        Btn_Icon_image  = ObjIcon.gameObject.AddComponent<Button>();
        Btn_Icon_image.onClick.AddListener(OnClickSelect);

        RectEditor      = WJUtils.FindComponent<RectTransform>(this.gameObject, "Editor");
        TrackContent    = WJUtils.FindComponent<RectTransform>(this.gameObject, "TrackContent");

        Editor_Fixation = WJUtils.FindComponent<EditFixation>(this.gameObject, "Editor_Fixation");
        Editor_Fixation.Event_DragSize += OnChangeSize;

        // The callback sets up the panel for arc editing and subscribes this object to its center,
        // mirror and angle events.
        sEditorLis = PanelManager.Create<EditorLis>("UI/Prefab/Edit/EditorLis", this.gameObject, (panel) =>
        {
            panel.EditorTypr = EditMapEditor.TagerType.TipsArc;
            panel.ED_Centered += OnClickCentered;
            panel.ED_Mirroring += OnClickMirroring;
            panel.ED_ChangeRectObj_01 += OnChangeAngles01;
        });
    }

    // 居中
    void OnClickCentered()
    {
        // Only x is reset, so the line keeps its height. For example, (120, -40) becomes (0, -40).
        ObjIcon.rectTransform.anchoredPosition = new Vector2( 0, ObjIcon.rectTransform.anchoredPosition.y);
        Editor_Fixation.SetSizeStart(ObjIcon.rectTransform.anchoredPosition, ObjIcon.rectTransform.sizeDelta, ObjIcon.rectTransform.localEulerAngles.z);
    }

    // 左右镜像
    void OnClickMirroring()
    {
        // Flips the position around the vertical centre line, for example (120, -40) becomes
        // (-120, -40). Size and rotation stay the same.
        ObjIcon.rectTransform.anchoredPosition = new Vector2 (ObjIcon.rectTransform.anchoredPosition.x * -1 , ObjIcon.rectTransform.anchoredPosition.y);
        Editor_Fixation.SetSizeStart(ObjIcon.rectTransform.anchoredPosition, ObjIcon.rectTransform.sizeDelta, ObjIcon.rectTransform.localEulerAngles.z);
    }

    void Start() { }

    /// <summary>
    /// 切换贴图
    /// </summary>
    /// <param name="p"> 名称 </param>
    public void ClickNewTexture(string p)
    {
        ObjIcon.sprite = Resources.Load<Sprite>("UI/Texture/Line/" + p);
        // SetNativeSize resets sizeDelta to the pixel size of the sprite that was just loaded, so
        // a manual resize is lost when the texture changes.
        ObjIcon.SetNativeSize();
        Editor_Fixation.SetSizeStart(ObjIcon.rectTransform.anchoredPosition, ObjIcon.rectTransform.sizeDelta, ObjIcon.rectTransform.localEulerAngles.z);
    }
    private void OnChangeSize(Vector2 p1, Vector2 p2, float p3)
    {
        ObjIcon.rectTransform.anchoredPosition = p1;
        ObjIcon.rectTransform.sizeDelta = p2;
        ObjIcon.rectTransform.localEulerAngles = new Vector3(0f,0f,p3);

        // Keeps the panel's angle field equal to the rotation that was set by dragging the handle.
        sEditorLis.ChangeInput01(p3);
    }
    private void OnChangeAngles01(float angles)
    {
        ObjIcon.rectTransform.localEulerAngles = new Vector3(0f, 0f, angles);
        Editor_Fixation.SetSizeStart(ObjIcon.rectTransform.anchoredPosition, ObjIcon.rectTransform.sizeDelta, angles);
    }

    #region  按钮监听

    private void OnClickSelect()
    {
        if (EveneBtnSelect != null)
        {
            EveneBtnSelect();
        }
    }
    #endregion

    public void LoadJson(JsonData Json_LineData)
    {
        string texture = Json_LineData["texture"].ToString();
        // linepos and size are stored as "x|y" strings, for example "12.5|-30". Index 0 is x and
        // index 1 is y.
        string[] linepos = Json_LineData["linepos"].ToString().Split('|');
        string[] size = Json_LineData["size"].ToString().Split('|');
        float rotate = float.Parse(Json_LineData["rotate"].ToString());

        TextureName = texture;
        // The texture comes first, so the saved size below replaces the sprite's native size.
        ClickNewTexture(texture);
        ObjIcon.rectTransform.localEulerAngles = new Vector3(0f, 0f, rotate);
        ObjIcon.rectTransform.sizeDelta = new Vector2(float.Parse(size[0]), float.Parse(size[1]));
        ObjIcon.rectTransform.anchoredPosition = new Vector2(float.Parse(linepos[0]), float.Parse(linepos[1]));
        Editor_Fixation.SetSizeStart(ObjIcon.rectTransform.anchoredPosition, ObjIcon.rectTransform.sizeDelta, ObjIcon.rectTransform.localEulerAngles.z);

        // Unlike the drag path, loading updates the panel's angle field here by hand.
        sEditorLis.ChangeInput01(rotate);
    }

    public string ToJson()
    {
        // Returns comma-separated key/value pairs with no enclosing braces, so the caller must
        // wrap them in an object.
        string json = "\"name\":\"Edit_TipsArc\",";
        json += "\"texture\":\"" + ObjIcon.sprite.name + "\"," ;
        json += "\"linepos\":\"" + ObjIcon.rectTransform.anchoredPosition.x + "|" + ObjIcon.rectTransform.anchoredPosition.y + "\",";
        json += "\"size\":\"" + ObjIcon.rectTransform.sizeDelta.x + "|" + ObjIcon.rectTransform.sizeDelta.y + "\",";
        // localEulerAngles.z is stored between 0 and 360, so a rotation of -30 is saved as "330".
        json += "\"rotate\":\"" + ObjIcon.rectTransform.localEulerAngles.z + "\"";
        return json;
    }
}
