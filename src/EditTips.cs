using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// Editor piece for a guide line drawn through points that are dragged, added and removed. The
/// points lie in the piece's local space. EditSolidObj also uses it as the path of a moving solid.
/// </summary>
public class EditTips : MonoBehaviour
{
    public ED_Void EveneBtnSelect;
    /// <summary>
    /// Set when the line is another piece's move path; that piece has its own panel, so this one
    /// hides its own from Start on.
    /// </summary>
    public bool isTestLine;
    /// <summary>
    /// The add and remove buttons.
    /// </summary>
    public RectTransform Editor;

    LineRenderer sLineRenderer;
    RectTransform Rect_Select;
    RectTransform EditorPoint;
    RectTransform PointModel;
    EditorLis sEditorLis;
    List<RectTransform> mLis_Point = new List<RectTransform>();

    // linepos and loop have no control here; they are kept as loaded.
    string LinePos = "0|0";
    bool IsLoop;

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
            Editor.gameObject.SetActive(isSelect);
            sEditorLis.gameObject.SetActive(isSelect);
        }
    }

    #region -- 创建 --
    void Awake()
    {
        // None of these names may be looked up by EditSolidObj, which holds an instance as its
        // move path.
        sLineRenderer = WJUtils.FindComponent<LineRenderer>(gameObject, "tips_line");
        Rect_Select = WJUtils.FindComponent<RectTransform>(gameObject, "tips_select");
        Rect_Select.gameObject.AddComponent<Button>().onClick.AddListener(OnClickSelect);
        EditorPoint = WJUtils.FindComponent<RectTransform>(gameObject, "tips_points");
        PointModel = WJUtils.FindComponent<RectTransform>(gameObject, "tips_point");
        Editor = WJUtils.FindComponent<RectTransform>(gameObject, "tips_editor");
        WJUtils.FindComponent<Button>(gameObject, "tips_add").onClick.AddListener(OnClickAdd);
        WJUtils.FindComponent<Button>(gameObject, "tips_remove").onClick.AddListener(OnClickRemove);

        sEditorLis = PanelManager.Create<EditorLis>("UI/Prefab/Edit/EditorLis", gameObject, (panel) =>
        {
            panel.EditorTypr = EditMapEditor.TagerType.Tips;
            panel.ED_Centered += OnClickCentered;
            panel.ED_Mirroring += OnClickMirroring;
        });
        // A new line is a 400 long horizontal segment; loading replaces it.
        LoadLineJson(new List<Vector2> { new Vector2(-200, 0), new Vector2(200, 0) });
    }
    void Start()
    {
        if (isTestLine)
        {
            sEditorLis.gameObject.SetActive(false);
        }
    }
    #endregion

    #region -- 点 --
    void AddPoint(Vector2 pos)
    {
        RectTransform point = Instantiate(PointModel, EditorPoint);
        point.name = "tips_point" + mLis_Point.Count;
        point.gameObject.SetActive(true);
        point.anchoredPosition = pos;
        point.GetComponent<UGUIDrag>().Event_Draging += UpdateLine;
        mLis_Point.Add(point);
    }
    /// <summary>
    /// A new point goes 100 to the right of the last one.
    /// </summary>
    void OnClickAdd()
    {
        AddPoint(mLis_Point.Count == 0 ? Vector2.zero : mLis_Point[mLis_Point.Count - 1].anchoredPosition + new Vector2(100, 0));
        UpdateLine(null, Vector2.zero);
    }
    /// <summary>
    /// Removes the last point; a line keeps at least two.
    /// </summary>
    void OnClickRemove()
    {
        if (mLis_Point.Count > 2)
        {
            Destroy(mLis_Point[mLis_Point.Count - 1].gameObject);
            mLis_Point.RemoveAt(mLis_Point.Count - 1);
            UpdateLine(null, Vector2.zero);
        }
    }
    void UpdateLine(RectTransform p1, Vector2 p2)
    {
        sLineRenderer.positionCount = mLis_Point.Count;
        for (int i = 0; i < mLis_Point.Count; i++)
        {
            sLineRenderer.SetPosition(i, mLis_Point[i].anchoredPosition);
        }
        sLineRenderer.loop = IsLoop;
        // The select button sits on the first point; a move path may have none.
        if (mLis_Point.Count > 0)
        {
            Rect_Select.anchoredPosition = mLis_Point[0].anchoredPosition;
        }
    }
    #endregion

    #region -- 自动调整 --
    /// <summary>
    /// Shifts the points so that their mean x is 0.
    /// </summary>
    void OnClickCentered()
    {
        float x = 0;
        foreach (RectTransform point in mLis_Point)
        {
            x += point.anchoredPosition.x / mLis_Point.Count;
        }
        foreach (RectTransform point in mLis_Point)
        {
            point.anchoredPosition -= new Vector2(x, 0);
        }
        UpdateLine(null, Vector2.zero);
    }
    void OnClickMirroring()
    {
        foreach (RectTransform point in mLis_Point)
        {
            point.anchoredPosition = new Vector2(point.anchoredPosition.x * -1, point.anchoredPosition.y);
        }
        UpdateLine(null, Vector2.zero);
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
    /// Replaces the points with pts and redraws.
    /// </summary>
    public void LoadLineJson(List<Vector2> pts)
    {
        foreach (RectTransform point in mLis_Point)
        {
            Destroy(point.gameObject);
        }
        mLis_Point.Clear();
        foreach (Vector2 pos in pts)
        {
            AddPoint(pos);
        }
        UpdateLine(null, Vector2.zero);
    }
    public void LoadJson(JsonData Json_LineData)
    {
        LinePos = Json_LineData["linepos"].ToString();
        IsLoop = int.Parse(Json_LineData["loop"].ToString()) == 1;
        // Flat x|y pairs, read as ObjectTips reads them.
        string[] vec = Json_LineData["vec"].ToString().Split('|');
        List<Vector2> pts = new List<Vector2>();
        for (int i = 0; i < vec.Length - 1; i++)
        {
            float x = float.Parse(vec[i]);
            i++;
            pts.Add(new Vector2(x, float.Parse(vec[i])));
        }
        LoadLineJson(pts);
    }
    #endregion

    #region -- ToJson --
    /// <summary>
    /// The points as flat "x|y|x|y..."; empty when there are none.
    /// </summary>
    public string LineToJson()
    {
        string json = string.Empty;
        foreach (RectTransform point in mLis_Point)
        {
            json += "|" + point.anchoredPosition.x + "|" + point.anchoredPosition.y;
        }
        return json.TrimStart('|');
    }
    /// <summary>
    /// Returns the members without braces; the caller wraps them.
    /// </summary>
    public string ToJson()
    {
        string Json = "\"name\":\"Edit_Tips\",";
        Json += "\"linepos\":\"" + LinePos + "\",";
        Json += "\"loop\":" + (IsLoop ? 1 : 0) + ",";
        Json += "\"vec\":\"" + LineToJson() + "\"";
        return Json;
    }
    #endregion
}
