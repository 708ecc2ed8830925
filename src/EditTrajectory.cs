/*
 * The four control points' anchored positions are fed straight to the LineRenderer on the "Line"
 * object. Moving or rotating Rect_LineRenderer carries the whole curve, while dragging a point
 * reshapes it. Any point drag calls UpdateLinePos, which resamples the curve and moves the select
 * button onto it. The single handle set moves and rotates the Line object; panel centre, mirror
 * and angle edits change that object and then call ResetFixation to push its state back to the
 * handles. LoadJson and ToJson share the same keys, so settings with no control here survive a
 * load and save.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// Editor piece for a cubic Bezier track: four draggable points inside the line object, which the
/// handles move and rotate as a whole.
/// </summary>
public class EditTrajectory : MonoBehaviour
{
    public ED_Void EveneBtnSelect;

    LineRenderer sLineRenderer;
    RectTransform Rect_LineRenderer;
    RectTransform EditorPoint;
    RectTransform Rect_Select;
    RectTransform P_Start;
    RectTransform P_BezierA;
    RectTransform P_BezierB;
    RectTransform P_End;
    EditFixation Editor_Fixation;
    EditorLis sEditorLis;

    // No control edits these; they are kept as loaded.
    string TextureName = "component";
    bool IsCollider = true;
    bool IsRigidbody;
    bool IsShowLine = true;
    float LineWidth = 20;

    /// <summary>
    /// The getter reports this stored flag; the initial true does not itself change which objects
    /// are active.
    /// </summary>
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
            EditorPoint.gameObject.SetActive(isSelect);
            Editor_Fixation.gameObject.SetActive(isSelect);
            sEditorLis.gameObject.SetActive(isSelect);
        }
    }

    #region -- 创建 --
    void Awake()
    {
        // The LineRenderer and the RectTransform that is moved and rotated both come from the same
        // "Line" child.
        sLineRenderer = WJUtils.FindComponent<LineRenderer>(gameObject, "Line");
        Rect_LineRenderer = WJUtils.FindComponent<RectTransform>(gameObject, "Line");
        EditorPoint = WJUtils.FindComponent<RectTransform>(gameObject, "EditorPoint");
        Rect_Select = WJUtils.FindComponent<RectTransform>(gameObject, "btn_select");
        Rect_Select.gameObject.AddComponent<Button>().onClick.AddListener(OnClickSelect);
        P_Start = WJUtils.FindComponent<RectTransform>(gameObject, "start");
        P_BezierA = WJUtils.FindComponent<RectTransform>(gameObject, "beziera");
        P_BezierB = WJUtils.FindComponent<RectTransform>(gameObject, "bezierb");
        P_End = WJUtils.FindComponent<RectTransform>(gameObject, "end");
        // A drag on any of the four points redraws the whole curve.
        P_Start.GetComponent<UGUIDrag>().Event_Draging += UpdateLinePos;
        P_BezierA.GetComponent<UGUIDrag>().Event_Draging += UpdateLinePos;
        P_BezierB.GetComponent<UGUIDrag>().Event_Draging += UpdateLinePos;
        P_End.GetComponent<UGUIDrag>().Event_Draging += UpdateLinePos;

        Editor_Fixation = WJUtils.FindComponent<EditFixation>(gameObject, "Editor_Fixation");
        Editor_Fixation.Event_DragSize += OnChangeSize;

        sEditorLis = PanelManager.Create<EditorLis>("UI/Prefab/Edit/EditorLis", gameObject, (panel) =>
        {
            panel.EditorTypr = EditMapEditor.TagerType.Trajectory;
            panel.ED_Centered += OnClickCentered;
            panel.ED_Mirroring += OnClickMirroring;
            panel.ED_ChangeRectObj_01 += OnChangeAngles01;
        });
    }
    void Start()
    {
        // Draws the curve from the points in the prefab or those loaded before Start.
        UpdateLinePos(null, Vector2.zero);
    }
    #endregion

    #region -- 自动调整 --
    void OnClickCentered()
    {
        // Only the Line object is centred, e.g. (250, 40) to (0, 40); the points keep their
        // offsets inside it.
        Rect_LineRenderer.anchoredPosition = new Vector2(0, Rect_LineRenderer.anchoredPosition.y);
        ResetFixation();
    }
    void OnClickMirroring()
    {
        // Negates only the Line object's x, so a track at x 120 moves to -120 while the curve's
        // own shape is not flipped.
        Rect_LineRenderer.anchoredPosition = new Vector2(Rect_LineRenderer.anchoredPosition.x * -1, Rect_LineRenderer.anchoredPosition.y);
        ResetFixation();
    }
    void OnChangeAngles01(float angles)
    {
        // Turns the whole track about the Line object's pivot.
        Rect_LineRenderer.localEulerAngles = new Vector3(0, 0, angles);
        ResetFixation();
    }
    /// <summary>
    /// The handles move and rotate the line; the track has no size, so the dragged size is ignored.
    /// </summary>
    void OnChangeSize(Vector2 p1, Vector2 p2, float p3)
    {
        Rect_LineRenderer.anchoredPosition = p1;
        Rect_LineRenderer.localEulerAngles = new Vector3(0, 0, p3);
        // Keeps the panel's angle field in step with handle drags.
        sEditorLis.ChangeInput01(p3);
    }
    /// <summary>
    /// Pushes the line's position and angle back to the handles, at a fixed 100 x 100.
    /// </summary>
    void ResetFixation()
    {
        // The handles always frame a constant square, whatever the curve's extent.
        Editor_Fixation.SetSizeStart(Rect_LineRenderer.anchoredPosition, new Vector2(100, 100), Rect_LineRenderer.localEulerAngles.z);
    }
    #endregion

    /// <summary>
    /// Samples the curve as ObjectTrajectory does, t from 0.01 to 1 in 100 steps.
    /// </summary>
    void UpdateLinePos(RectTransform p1, Vector2 p2)
    {
        // Built anew on each call from the points' current positions, so the curve always reflects
        // the latest drag.
        Bezier bezier = new Bezier(P_Start.anchoredPosition, P_BezierA.anchoredPosition, P_BezierB.anchoredPosition, P_End.anchoredPosition);
        sLineRenderer.positionCount = 100;
        // i runs 1 to 100, so t runs 0.01 to 1.00 and sample i goes to slot i - 1. t = 0, the
        // start point itself, is never sampled, so the drawn line begins just past P_Start.
        for (int i = 1; i <= 100; i++)
        {
            sLineRenderer.SetPosition(i - 1, bezier.GetPointAtTime(i * 0.01f));
        }
        // t = 0.5 is the parameter midpoint, not necessarily the halfway point along the arc.
        Rect_Select.anchoredPosition = bezier.GetPointAtTime(0.5f);
    }
    void OnClickSelect()
    {
        if (EveneBtnSelect != null)
        {
            EveneBtnSelect();
        }
    }

    #region -- 读取 --
    Vector2 ReadPos(JsonData Json_LineData, string key)
    {
        // Expects "x|y"; a value that does not split into two numbers cannot be read.
        string[] pos = Json_LineData[key].ToString().Split('|');
        return new Vector2(float.Parse(pos[0]), float.Parse(pos[1]));
    }
    /// <summary>
    /// Every key is required; the curve is redrawn in Start.
    /// </summary>
    public void LoadJson(JsonData Json_LineData)
    {
        TextureName = Json_LineData["texture"].ToString();
        // Flags are stored as integers, and any value other than 1 reads as false.
        IsCollider = int.Parse(Json_LineData["collider"].ToString()) == 1;
        IsRigidbody = int.Parse(Json_LineData["rigidbody"].ToString()) == 1;
        IsShowLine = int.Parse(Json_LineData["showline"].ToString()) == 1;
        LineWidth = float.Parse(Json_LineData["linewidth"].ToString());
        float rotate = float.Parse(Json_LineData["rotate"].ToString());

        Rect_LineRenderer.anchoredPosition = ReadPos(Json_LineData, "linepos");
        Rect_LineRenderer.localEulerAngles = new Vector3(0, 0, rotate);
        P_Start.anchoredPosition = ReadPos(Json_LineData, "start");
        P_BezierA.anchoredPosition = ReadPos(Json_LineData, "beziera");
        P_BezierB.anchoredPosition = ReadPos(Json_LineData, "bezierb");
        P_End.anchoredPosition = ReadPos(Json_LineData, "end");
        ResetFixation();
        // Fills the panel's angle field with the loaded rotation.
        sEditorLis.ChangeInput01(rotate);
    }
    #endregion

    #region -- ToJson --
    string PosJson(string key, RectTransform rect)
    {
        // Writes the same "x|y" form that ReadPos splits.
        return "\"" + key + "\":\"" + rect.anchoredPosition.x + "|" + rect.anchoredPosition.y + "\"";
    }
    /// <summary>
    /// Returns the members without braces; the caller wraps them.
    /// </summary>
    public string ToJson()
    {
        string Json = "\"name\":\"Edit_Trajectory\",";
        Json += "\"texture\":\"" + TextureName + "\",";
        // Flags are written as bare numbers and rotate and linewidth as quoted strings; LoadJson
        // reads both kinds through ToString, so either form loads back.
        Json += "\"collider\":" + (IsCollider ? 1 : 0) + ",";
        Json += "\"rigidbody\":" + (IsRigidbody ? 1 : 0) + ",";
        Json += "\"showline\":" + (IsShowLine ? 1 : 0) + ",";
        // localEulerAngles.z comes back in 0 to 360, so a track loaded at -90 is saved as 270.
        Json += "\"rotate\":\"" + Rect_LineRenderer.localEulerAngles.z + "\",";
        Json += "\"linewidth\":\"" + LineWidth + "\",";
        Json += PosJson("linepos", Rect_LineRenderer) + ",";
        Json += PosJson("start", P_Start) + ",";
        Json += PosJson("beziera", P_BezierA) + ",";
        Json += PosJson("bezierb", P_BezierB) + ",";
        Json += PosJson("end", P_End);
        return Json;
    }
    #endregion
}
