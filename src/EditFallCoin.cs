using UnityEngine;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// Level-editor item for the coin pile. EditMapEditor adds it to the Edit_FallCoin prefab; a new
/// level saves it at once, so it starts from the prefab's layout and CoinCount 50. The panel's
/// second input sets the coin count, as it sets a conveyor's friction.
/// </summary>
public class EditFallCoin : MonoBehaviour
{
    public ED_Void EveneBtnSelect;

    private RectTransform ObjIcon;
    private EditFixation Editor_Fixation;
    private EditorLis sEditorLis;

    private int CoinCount = 50;

    public bool IsSelect
    {
        set
        {
            sEditorLis.gameObject.SetActive(value);
            Editor_Fixation.gameObject.SetActive(value);
        }
    }

    private void Awake()
    {
        InitUI();
    }

    #region 初始化UI,点击选中
    private void InitUI()
    {
        ObjIcon = WJUtils.FindComponent<RectTransform>(gameObject, "ObjIcon");
        WJUtils.FindComponent<RectTransform>(gameObject, "btn_select").gameObject.AddComponent<Button>().onClick.AddListener(OnClickSelect);

        Editor_Fixation = WJUtils.FindComponent<EditFixation>(gameObject, "Editor_Fixation");
        Editor_Fixation.Event_DragSize += OnChangeSize;

        sEditorLis = PanelManager.Create<EditorLis>("UI/Prefab/Edit/EditorLis", gameObject, (EditorLis panel) =>
        {
            panel.EditorTypr = EditMapEditor.TagerType.FallCoin;
            panel.ED_Centered += OnClickCentered;
            panel.ED_Mirroring += OnClickMirroring;
            panel.ED_ChangeRectObj_01 += OnChangeAngles01;
            panel.ED_ChangeRectObj_02 += OnChangeAngles02;

            panel.ChangeInput02(CoinCount);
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
        ObjIcon.anchoredPosition = new Vector2(0, ObjIcon.anchoredPosition.y);
        Editor_Fixation.SetSizeStart(ObjIcon.anchoredPosition, ObjIcon.sizeDelta, ObjIcon.localEulerAngles.z);
    }

    private void OnClickMirroring()
    {
        ObjIcon.anchoredPosition = new Vector2(ObjIcon.anchoredPosition.x * -1, ObjIcon.anchoredPosition.y);
        Editor_Fixation.SetSizeStart(ObjIcon.anchoredPosition, ObjIcon.sizeDelta, ObjIcon.localEulerAngles.z);
    }

    private void OnChangeAngles01(float angles)
    {
        ObjIcon.localEulerAngles = new Vector3(0, 0, angles);
        Editor_Fixation.SetSizeStart(ObjIcon.anchoredPosition, ObjIcon.sizeDelta, angles);
    }

    /// <summary>
    /// The second input carries the coin count; a fraction is cut off and the panel shows the
    /// whole number kept.
    /// </summary>
    private void OnChangeAngles02(float count)
    {
        CoinCount = (int)count;
        sEditorLis.ChangeInput02(CoinCount);
    }

    private void OnChangeSize(Vector2 p1, Vector2 p2, float p3)
    {
        ObjIcon.anchoredPosition = p1;
        ObjIcon.localEulerAngles = new Vector3(0, 0, p3);
        sEditorLis.ChangeInput01(p3);
    }
    #endregion

    #region 数据部分
    public void LoadJson(JsonData Json_LineData)
    {
        string[] pos = Json_LineData["pos"].ToString().Split('|');
        float rotate = float.Parse(Json_LineData["rotate"].ToString());
        CoinCount = int.Parse(Json_LineData["CoinCount"].ToString());

        ObjIcon.anchoredPosition = new Vector2(float.Parse(pos[0]), float.Parse(pos[1]));
        ObjIcon.localEulerAngles = new Vector3(0, 0, rotate);
        Editor_Fixation.SetSizeStart(ObjIcon.anchoredPosition, ObjIcon.sizeDelta, ObjIcon.localEulerAngles.z);
        sEditorLis.ChangeInput01(ObjIcon.localEulerAngles.z);
        sEditorLis.ChangeInput02(CoinCount);
    }

    public string ToJson()
    {
        string json = "\"name\":\"Edit_FallCoin\",";
        json += "\"pos\":\"" + ObjIcon.anchoredPosition.x + "|" + ObjIcon.anchoredPosition.y + "\",";
        json += "\"rotate\":\"" + ObjIcon.localEulerAngles.z + "\",";
        json += "\"CoinCount\":\"" + CoinCount + "\"";
        return json;
    }
    #endregion
}
