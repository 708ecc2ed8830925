/*
 * Edits one straight line segment. The Left and Right handles are pinned to y = 0, and their x
 * values become the two LineRenderer points. UpdateLinePos then moves the start and end markers
 * and stretches the select image between them. The Move handle drags the whole line and the Rotate
 * handle turns it, while the EditorLis panel supplies centering, mirroring and typed angles and is
 * told every new angle through ChangeInput01. InitUI runs in Awake and must come first, since most
 * other methods use the references it finds; ToJson and LoadJson save and restore the pose.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using LitJson;
using DG.Tweening;

public class EditRubber : MonoBehaviour
{
    /// <summary>
    /// Raised by OnClickSelect when the select image is clicked; when null the click does nothing.
    /// </summary>
    public ED_Void EveneBtnSelect;

    // 贝塞尔和线段
    public Bezier myBezier;
    LineRenderer sLineRenderer;

    //Sprite方式 
    Image start_pos;
    Image end_pos;
    //UGUI方式
    Image Sp_Select;
    //UI控件
    RectTransform Editor;
    RectTransform F_Left;
    RectTransform F_Right;
    RectTransform Rect_Move;
    RectTransform Rect_LineRenderer;
    EditorLis sEditorLis;
    RectTransform EditorPoint;

    /// <summary>
    /// Drag position recorded by BeginDrag on the Rotate handle; DragRotate measures each step
    /// against it.
    /// </summary>
    Vector2 StartClickPos;

    public string TextureName = "Rubber_mid";
    Vector2 LineStart = new Vector2(200, 0);
    Vector2 LineEnd = new Vector2(-200, 0);


    bool isSelect = true;
    public bool IsSelect
    {
        get
        {
            return isSelect;
        }
        // Shows or hides the handles, the Editor group and the panel. The select image stays
        // active and is only faded, so it can still be clicked. Needs InitUI to have run.
        set
        {
            isSelect = value;

            EditorPoint.gameObject.SetActive(isSelect);
            Editor.gameObject.SetActive(isSelect);
            sEditorLis.gameObject.SetActive(isSelect);
            if (isSelect)
            {
                Sp_Select.color = new Color(0, 0, 0, 0.5f);
            }
            else
            {
                Sp_Select.color = new Color(0, 0, 0, 0.01f);
            }
        }
    }
    // Use this for initialization
    void Awake()
    {
        InitUI();
    }
    void Start()
    {
        // Applies the material and lays out the line from the handles' starting positions; EndDrag
        // only forwards to UpdateLinePos, so the layout runs twice here.
        ClickNewTexture(TextureName);
        UpdateLinePos(null, Vector2.zero);
        EndDrag(null, Vector2.zero);
    }
    void InitUI()
    {
        sLineRenderer = WJUtils.FindComponent<LineRenderer>(gameObject, "Line");
        Rect_LineRenderer = WJUtils.FindComponent<RectTransform>(gameObject, "Line");
        Editor = WJUtils.FindComponent<RectTransform>(gameObject, "Editor");

        F_Left = WJUtils.FindComponent<RectTransform>(gameObject, "Left");
        F_Right = WJUtils.FindComponent<RectTransform>(gameObject, "Right");
        start_pos = WJUtils.FindComponent<Image>(gameObject, "start_pos");
        end_pos = WJUtils.FindComponent<Image>(gameObject, "end_pos");
        WJUtils.FindComponent<UGUIDrag>(gameObject, "Left").Event_Draging += UpdateLinePos;
        WJUtils.FindComponent<UGUIDrag>(gameObject, "Right").Event_Draging += UpdateLinePos;
        WJUtils.FindComponent<UGUIDrag>(gameObject, "Left").Event_DragEnd += EndDrag;
        WJUtils.FindComponent<UGUIDrag>(gameObject, "Right").Event_DragEnd += EndDrag;


        Sp_Select = WJUtils.FindComponent<Image>(gameObject, "select");
        WJUtils.FindComponent<Button>(gameObject, "select").onClick.AddListener(OnClickSelect);

        EditorPoint = WJUtils.FindComponent<RectTransform>(gameObject, "EditorPoint");
        Rect_Move = WJUtils.FindComponent<RectTransform>(gameObject, "Move");

        WJUtils.FindComponent<UGUIDrag>(gameObject, "Move").Event_Draging += DragMoveLine;
        WJUtils.FindComponent<UGUIDrag>(gameObject, "Rotate").Event_BeginDraging += BeginDrag;
        WJUtils.FindComponent<UGUIDrag>(gameObject, "Rotate").Event_Draging += DragRotate;



        // The panel is created as a child with CloseType.None, and the callback subscribes this
        // editor to its centering, mirroring and angle events.
        sEditorLis = PanelManager.Create<EditorLis>("UI/Prefab/Edit/EditorLis", gameObject, (panel) =>
        {
            panel.EditorTypr = EditMapEditor.TagerType.Rubber;
            panel.ED_Centered += OnClickCentered;
            panel.ED_Mirroring += OnClickMirroring;
            panel.ED_ChangeRectObj_01 += OnChangeAngles01;
        }, PanelManager.CloseType.None);
    }
    void OnClickCentered()
    {
        // Only x is reset; y stays as it was, and the Move handle is kept on the line.
        Rect_LineRenderer.anchoredPosition = new Vector2(0, Rect_LineRenderer.anchoredPosition.y);
        Rect_Move.anchoredPosition = Rect_LineRenderer.anchoredPosition;
    }

    void OnClickMirroring()
    {
        // Mirrors about x = 0, so a line at (120, 40) moves to (-120, 40).
        Rect_LineRenderer.anchoredPosition = new Vector2(Rect_LineRenderer.anchoredPosition.x * -1, Rect_LineRenderer.anchoredPosition.y);
        Rect_Move.anchoredPosition = Rect_LineRenderer.anchoredPosition;
    }

    void OnChangeAngles01(float angles)
    {
        Rect_LineRenderer.localEulerAngles = new Vector3(0, 0, angles);
        sEditorLis.ChangeInput01(angles);
    }
    void ClickNewTexture(string textureName)
    {
        TextureName = "Rubber_mid";
        // Each call builds a new Material, so the previous one is destroyed first rather than left
        // behind.
        Destroy(sLineRenderer.material);
        sLineRenderer.material = new Material(Shader.Find("UI/Unlit/Detail"));
        sLineRenderer.material.mainTexture = UGUITexture.GetLineTexture(textureName);

    }

    void DragMoveLine(RectTransform p1, Vector2 p2)
    {
        Rect_LineRenderer.anchoredPosition = p1.anchoredPosition;
    }
    void OnClickSelect()
    {
        if (EveneBtnSelect != null)
        {
            EveneBtnSelect();
        }
    }
    void BeginDrag(RectTransform p1, Vector2 p2)
    {
        StartClickPos = p2;
    }
    void EndDrag(RectTransform p1, Vector2 p2)
    {
        UpdateLinePos(p1, p2);
    }
    public void DragRotate(RectTransform dragObj, Vector2 end)
    {
        // The step is whatever LineTool.GetAngle returns for StartClickPos, the origin and the
        // negated drag position, and steps above 100 are ignored. The step is added to the current
        // z angle, so 30 plus 5 gives 35.
        float angle = LineTool.GetAngle(StartClickPos, Vector2.zero, -end);
        if (angle > 100)
        {
            return;
        }
        Rect_LineRenderer.localEulerAngles = new Vector3(0, 0, Rect_LineRenderer.localEulerAngles.z + angle);
        // The handle snaps back to the center, so the next drag event is measured from there
        // again.
        dragObj.anchoredPosition = Vector2.zero;
        sEditorLis.ChangeInput01(Rect_LineRenderer.localEulerAngles.z);
    }
    void UpdateLinePos(RectTransform p1, Vector2 p2)
    {
        // Handles may only slide along x; any y from dragging is cleared before the ends are taken
        // from them.
        F_Left.anchoredPosition = new Vector2(F_Left.anchoredPosition.x, 0);
        F_Right.anchoredPosition = new Vector2(F_Right.anchoredPosition.x, 0);

        LineStart = new Vector2(F_Left.anchoredPosition.x, 0);
        LineEnd = new Vector2(F_Right.anchoredPosition.x, 0);

        sLineRenderer.SetPosition(0, LineStart);
        sLineRenderer.SetPosition(1, LineEnd);
        start_pos.rectTransform.anchoredPosition = sLineRenderer.GetPosition(0);
        end_pos.rectTransform.anchoredPosition = sLineRenderer.GetPosition(sLineRenderer.positionCount - 1);

        // The select image sits at the midpoint, points along the line, and is as wide as the line
        // is long with a height of 40. With ends at -200 and 200 it is centered at 0 and is 400
        // wide.
        Sp_Select.rectTransform.anchoredPosition = (LineEnd + LineStart) * 0.5f;
        Sp_Select.rectTransform.localEulerAngles = new Vector3(0, 0, WJUtils.CalcIncludedAngle(new Vector2(1, 0), (LineEnd - LineStart).normalized));
        Sp_Select.rectTransform.sizeDelta = new Vector2(Vector2.Distance(LineEnd, LineStart), 40);

        float distanceOffset = Vector3.Distance(sLineRenderer.GetPosition(0), sLineRenderer.GetPosition(1));
        // The texture repeats once per line width along the length, so a 400 long line with
        // widthMultiplier 40 gives a scale of 10.
        sLineRenderer.material.mainTextureScale = new Vector2(distanceOffset / sLineRenderer.widthMultiplier, 1f);
    }
    public void LoadJson(JsonData Json_LineData)
    {
        // Expects the keys ToJson writes, with pairs stored as "x|y" strings; float.Parse throws
        // on a malformed number.
        string texture = Json_LineData["texture"].ToString();
        float rotate = float.Parse(Json_LineData["rotate"].ToString());
        string[] linepos = Json_LineData["linepos"].ToString().Split('|');
        string[] startPos = Json_LineData["start"].ToString().Split('|');
        Vector2 start = new Vector2(float.Parse(startPos[0]), float.Parse(startPos[1]));
        string[] endPos = Json_LineData["end"].ToString().Split('|');
        Vector2 end = new Vector2(float.Parse(endPos[0]), float.Parse(endPos[1]));

        ClickNewTexture(texture);
        Rect_LineRenderer.anchoredPosition = new Vector2(float.Parse(linepos[0]), float.Parse(linepos[1]));
        Rect_Move.anchoredPosition = Rect_LineRenderer.anchoredPosition;
        Rect_LineRenderer.localEulerAngles = new Vector3(0, 0, rotate);
        sEditorLis.ChangeInput01(rotate);
        // Only the handles are moved here; the line and markers follow at the next UpdateLinePos,
        // which Start and every end-handle drag run.
        F_Left.anchoredPosition = start;
        F_Right.anchoredPosition = end;
    }
    public string ToJson()
    {
        // A field list without outer braces. Every value is a quoted string, and pairs use '|' as
        // LoadJson splits them.
        string Json_MetaData = "\"name\":\"Edit_Rubber\"," +
                               "\"linepos\":\"" + Rect_LineRenderer.anchoredPosition.x + "|" + Rect_LineRenderer.anchoredPosition.y + "\"," +
                               "\"rotate\":\"" + Rect_LineRenderer.localEulerAngles.z + "\"," +
                               "\"start\":\"" + F_Left.anchoredPosition.x + "|" + F_Left.anchoredPosition.y + "\"," +
                               "\"end\":\"" + F_Right.anchoredPosition.x + "|" + F_Right.anchoredPosition.y + "\"," +
                               "\"texture\":\"" + TextureName + "\"";

        return Json_MetaData;
    }


}
