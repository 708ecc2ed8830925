using UnityEngine;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// Editor piece for a drawn line. Its points are kept as loaded and drawn; the handles move and
/// rotate the line as a whole.
/// </summary>
public class EditDrawLine : MonoBehaviour
{
    public enum LineType
    {
        Line,
        CircleLine, //圆形线
        CircleRing, //圆环
    }
    public ED_Void EveneBtnSelect;

    LineRenderer sLineRenderer;
    RectTransform Rect_LineRenderer;
    RectTransform Rect_Select;
    EditFixation Editor_Fixation;
    EditorLis sEditorLis;

    LineType eLineType = LineType.Line;
    bool IsLoop;
    // No control edits these; they are kept as loaded. A new line is a 400 long segment.
    string TextureName = "component";
    bool IsCollider = true;
    bool IsRigidbody;
    bool IsMove;
    bool IsShowLine = true;
    float LineWidth = 20;
    float LineRadius;
    string LineVec = "-200|0|200|0";

    bool isSelect = true;
    public bool IsSelect
    {
        get
        {
            return isSelect;
        }
        set
        {
            isSelect = value;
            Editor_Fixation.gameObject.SetActive(isSelect);
            sEditorLis.gameObject.SetActive(isSelect);
        }
    }

    #region -- 创建 --
    void Awake()
    {
        sLineRenderer = WJUtils.FindComponent<LineRenderer>(gameObject, "Line");
        Rect_LineRenderer = WJUtils.FindComponent<RectTransform>(gameObject, "Line");
        Rect_Select = WJUtils.FindComponent<RectTransform>(gameObject, "btn_select");
        Rect_Select.gameObject.AddComponent<Button>().onClick.AddListener(OnClickSelect);

        Editor_Fixation = WJUtils.FindComponent<EditFixation>(gameObject, "Editor_Fixation");
        Editor_Fixation.Event_DragSize += OnChangeSize;

        sEditorLis = PanelManager.Create<EditorLis>("UI/Prefab/Edit/EditorLis", gameObject, (panel) =>
        {
            panel.EditorTypr = EditMapEditor.TagerType.Line;
            panel.ED_Centered += OnClickCentered;
            panel.ED_Mirroring += OnClickMirroring;
            panel.ED_ChangeRectObj_01 += OnChangeAngles01;
        });
    }
    /// <summary>
    /// Draws the points, flat x|y pairs read as ObjectLine reads them; the select button sits on
    /// the first.
    /// </summary>
    void Start()
    {
        string[] vec = LineVec.Split('|');
        sLineRenderer.positionCount = vec.Length / 2;
        for (int i = 0; i < vec.Length - 1; i += 2)
        {
            sLineRenderer.SetPosition(i / 2, new Vector2(float.Parse(vec[i]), float.Parse(vec[i + 1])));
        }
        Rect_Select.anchoredPosition = sLineRenderer.GetPosition(0);
    }
    #endregion

    /// <summary>
    /// Sets the line type and whether the line is closed; a new line is an open Line.
    /// </summary>
    public void ChangeType(LineType type, bool isLoop)
    {
        eLineType = type;
        IsLoop = isLoop;
        sLineRenderer.loop = IsLoop;
    }

    #region -- 自动调整 --
    void OnClickCentered()
    {
        Rect_LineRenderer.anchoredPosition = new Vector2(0, Rect_LineRenderer.anchoredPosition.y);
        ResetFixation();
    }
    void OnClickMirroring()
    {
        Rect_LineRenderer.anchoredPosition = new Vector2(Rect_LineRenderer.anchoredPosition.x * -1, Rect_LineRenderer.anchoredPosition.y);
        ResetFixation();
    }
    void OnChangeAngles01(float angles)
    {
        Rect_LineRenderer.localEulerAngles = new Vector3(0, 0, angles);
        ResetFixation();
    }
    /// <summary>
    /// The handles move and rotate the line; the dragged size is ignored.
    /// </summary>
    void OnChangeSize(Vector2 p1, Vector2 p2, float p3)
    {
        Rect_LineRenderer.anchoredPosition = p1;
        Rect_LineRenderer.localEulerAngles = new Vector3(0, 0, p3);
        sEditorLis.ChangeInput01(p3);
    }
    /// <summary>
    /// Pushes the line's position and angle back to the handles, at a fixed 100 x 100.
    /// </summary>
    void ResetFixation()
    {
        Editor_Fixation.SetSizeStart(Rect_LineRenderer.anchoredPosition, new Vector2(100, 100), Rect_LineRenderer.localEulerAngles.z);
    }
    #endregion

    void OnClickSelect()
    {
        if (EveneBtnSelect != null)
        {
            EveneBtnSelect();
        }
    }

    #region -- 读取 --
    /// <summary>
    /// Every key is required; the points are drawn in Start.
    /// </summary>
    public void LoadJson(JsonData Json_LineData)
    {
        TextureName = Json_LineData["texture"].ToString();
        ChangeType((LineType)int.Parse(Json_LineData["type"].ToString()), int.Parse(Json_LineData["loop"].ToString()) == 1);
        IsCollider = int.Parse(Json_LineData["collider"].ToString()) == 1;
        IsRigidbody = int.Parse(Json_LineData["rigidbody"].ToString()) == 1;
        IsMove = int.Parse(Json_LineData["move"].ToString()) == 1;
        IsShowLine = int.Parse(Json_LineData["showline"].ToString()) == 1;
        LineWidth = float.Parse(Json_LineData["linewidth"].ToString());
        LineRadius = float.Parse(Json_LineData["lineradius"].ToString());
        LineVec = Json_LineData["vec"].ToString();
        float rotate = float.Parse(Json_LineData["rotate"].ToString());
        string[] pos = Json_LineData["linepos"].ToString().Split('|');

        Rect_LineRenderer.anchoredPosition = new Vector2(float.Parse(pos[0]), float.Parse(pos[1]));
        Rect_LineRenderer.localEulerAngles = new Vector3(0, 0, rotate);
        ResetFixation();
        sEditorLis.ChangeInput01(rotate);
    }
    #endregion

    #region -- ToJson --
    /// <summary>
    /// Returns the members without braces; the caller wraps them.
    /// </summary>
    public string ToJson()
    {
        string Json = "\"name\":\"Edit_Line\",";
        Json += "\"texture\":\"" + TextureName + "\",";
        Json += "\"type\":" + (int)eLineType + ",";
        Json += "\"loop\":" + (IsLoop ? 1 : 0) + ",";
        Json += "\"collider\":" + (IsCollider ? 1 : 0) + ",";
        Json += "\"rigidbody\":" + (IsRigidbody ? 1 : 0) + ",";
        Json += "\"move\":" + (IsMove ? 1 : 0) + ",";
        Json += "\"showline\":" + (IsShowLine ? 1 : 0) + ",";
        Json += "\"rotate\":\"" + Rect_LineRenderer.localEulerAngles.z + "\",";
        Json += "\"linewidth\":\"" + LineWidth + "\",";
        Json += "\"lineradius\":\"" + LineRadius + "\",";
        Json += "\"linepos\":\"" + Rect_LineRenderer.anchoredPosition.x + "|" + Rect_LineRenderer.anchoredPosition.y + "\",";
        Json += "\"vec\":\"" + LineVec + "\"";
        return Json;
    }
    #endregion
}
