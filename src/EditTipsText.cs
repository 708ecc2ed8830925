/*
 * Places one text prefab, chosen from a list of EditStringTemplate entries or typed by name, and
 * lets it be moved on screen. The text's position is kept on dragmask, which UGUIDrag moves.
 * DragMove then copies that position to the text and to selectmask. IsSelect switches between the
 * two masks: selected shows dragmask for dragging, deselected shows selectmask, whose click raises
 * EveneBtnSelect. The saved data holds the dragmask position and the prefab name, and LoadJson
 * sets the position before it loads the prefab.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class EditTipsText : MonoBehaviour
{
    public ED_Void EveneBtnSelect;

    private EditorLis sEditorLis;
    private RectTransform TrackContent;
    private RectTransform TrackModel;

    private ListScrollRect mListView;
    private Dictionary<int, EditListItem> mDic_TextItem = new Dictionary<int, EditListItem>();

    private List<EditStringTemplate> lis_EditStringTemplate = new List<EditStringTemplate>();
    private string MapSpritePath = "Assets/Game/Resources/UI/Prefab/TipsText/";

    public List<string> AllSpriteName = new List<string>();

    private GameObject ScenePrefab;
    private string ScenePrefabName = string.Empty;

    private RectTransform Editor_Prefab;

    private RectTransform selectmask;       // 选择拖拽
    private RectTransform dragmask;         // 拖拽

    private Text txt;

    private bool isSelect = true;

    private InputField Input_PrefabName;    // 显示预制名

    public bool IsSelect
    {
        get
        {
            return isSelect;
        }

        set
        {
            isSelect = value;
            // The two masks are never active together. The clickable mask appears only while the
            // element is not selected.
            selectmask.gameObject.SetActive(!isSelect);
            dragmask.gameObject.SetActive(isSelect);
            sEditorLis.gameObject.SetActive(isSelect);
        }
    }

    private void Awake()
    {
        Input_PrefabName = WJUtils.FindComponent<InputField>(this.gameObject, "PrefabName");
        Input_PrefabName.onEndEdit.AddListener(ChangePrefab);
        selectmask                  = WJUtils.FindComponent<RectTransform>(this.gameObject, "selectmask");
        selectmask.gameObject.AddComponent<Button>().onClick.AddListener(BeginDraging);
        dragmask                    = WJUtils.FindComponent<RectTransform>(this.gameObject, "dragmask");
        // UGUIDrag raises Event_Draging while the mask is dragged. DragMove ignores both arguments
        // and reads dragmask directly.
        dragmask.gameObject.GetComponent<UGUIDrag>().Event_Draging += DragMove;
        Editor_Prefab               = WJUtils.FindComponent<RectTransform>(this.gameObject, "Editor_Prefab");

        TrackContent    = WJUtils.FindComponent<RectTransform>(this.gameObject, "TrackContent");
        TrackModel      = WJUtils.FindComponent<RectTransform>(this.gameObject, "TrackModel");

        lis_EditStringTemplate = EditStringTemplate.Lis();
        mListView = WJUtils.FindComponent<ListScrollRect>(this.gameObject, "TrackContent");
        mListView.ED_UpdateItem += this.UpdateItemInfo;
        mListView.ListViewTranCount(lis_EditStringTemplate.Count, InstantiateItem);

        sEditorLis = PanelManager.Create<EditorLis>("UI/Prefab/Edit/EditorLis", this.gameObject, (panel) =>
        {
            panel.EditorTypr = EditMapEditor.TagerType.TipsText;
            panel.ED_Centered += OnClickCentered;
            panel.ED_Mirroring += OnClickMirroring;
        });
    }

    // 居中
    void OnClickCentered()
    {
        // Only x is reset, so the vertical position is kept. For example, (80, 25) becomes (0,
        // 25).
        dragmask.anchoredPosition = new Vector2(0, dragmask.anchoredPosition.y);
        // selectmask and the text, once a prefab is chosen, follow dragmask as after a drag.
        selectmask.anchoredPosition = dragmask.anchoredPosition;
        DragMove(dragmask, dragmask.anchoredPosition);
    }

    // 左右镜像
    void OnClickMirroring()
    {
        // Mirrors around the vertical centre line, for example (80, 25) becomes (-80, 25).
        dragmask.anchoredPosition = new Vector2(dragmask.anchoredPosition.x * -1, dragmask.anchoredPosition.y);
        selectmask.anchoredPosition = dragmask.anchoredPosition;
        DragMove(dragmask, dragmask.anchoredPosition);
    }

    /// <summary>
    /// 开始拖动
    /// </summary>
    void BeginDraging()
    {
        OnClickSelect();
    }

    /// <summary>
    /// 拖拽
    /// </summary>
    /// <param name="p1"></param>
    /// <param name="p2"></param>
    void DragMove(RectTransform p1, Vector2 p2)
    {
        // Before any prefab has loaded, txt is null, so only dragmask moves and selectmask stays
        // in place.
        if (txt != null)
        {
            txt.rectTransform.anchoredPosition = dragmask.anchoredPosition;
            selectmask.anchoredPosition = dragmask.anchoredPosition;
        }
    }



    private Transform InstantiateItem(int modelIndex, int dataIndex)
    {
        EditStringTemplate temp = null;
        try
        {
            temp = lis_EditStringTemplate[dataIndex];
        }
        catch (Exception)
        { }
        RectTransform t = Instantiate(TrackModel, mListView.transform);
        t.gameObject.SetActive(true);

        EditListItem item = EditListItem.Create(temp, t, SelectText, EditListItem.ItemType.Text);
        item.name = modelIndex + string.Empty;
        // Each model slot must be created once, because Dictionary.Add throws on a repeated key.
        mDic_TextItem.Add(modelIndex, item);
        return item.transform;
    }

    private void UpdateItemInfo(int modelIndex, int dataIndex)
    {
        // Ignores slots that were never created and data indices past the end of the template
        // list.
        if (mDic_TextItem.ContainsKey(modelIndex) && lis_EditStringTemplate.Count > dataIndex)
        {
            mDic_TextItem[modelIndex].SetEditStringTemplate = lis_EditStringTemplate[dataIndex];
        }
    }

    private void SelectText(EditStringTemplate temp)
    {
        ChangePrefab(temp.PrefabName);
    }

    void ChangePrefab(string prefab_name)
    {
        if (ScenePrefab != null)
        {
            Destroy(ScenePrefab);
        }

        try
        {
            // The name is recorded before instantiation, so ToJson keeps it even when the prefab
            // cannot be found.
            Input_PrefabName.text = prefab_name;
            ScenePrefabName = prefab_name;

            ScenePrefab = Common.InstantiateDump("UI/Prefab/TipsText/" + prefab_name, this.gameObject);
            // The template is looked up again by prefab name to find the Text child named by
            // StringTempKey. If no template matches, temp is null and the step throws into the
            // catch below.
            EditStringTemplate temp = EditStringTemplate.Lis().Find(t => t.PrefabName == prefab_name);
            txt = WJUtils.FindComponent<Text>(ScenePrefab.gameObject, temp.StringTempKey);
            // Raycasts are turned off on the text so clicks reach the masks above it.
            txt.raycastTarget = false;
            txt.rectTransform.anchoredPosition = dragmask.anchoredPosition;
            selectmask.anchoredPosition = dragmask.anchoredPosition;

            // Both masks take the text's size, so the areas for dragging and selecting cover the
            // text.
            dragmask.sizeDelta = txt.rectTransform.sizeDelta;
            selectmask.sizeDelta = txt.rectTransform.sizeDelta;
            OnClickOpenEditorLis();
        }
        catch (Exception)
        {
            Debug.LogError("没有这个物体的预制");
        }
    }


    private void OnClickOpenEditorLis()
    {
        Editor_Prefab.gameObject.SetActive(false);
    }

    #region 按钮监听

    void OnClickSelect()
    {
        if (EveneBtnSelect != null)
        {
            EveneBtnSelect();
        }
    }

    #endregion

    // ---- 其他

    private string TryGetData(JsonData Json_LineData, string key, string catchKey = "")
    {
        // Any exception, such as a missing key, returns catchKey instead, which is empty by
        // default.
        try
        {
            return Json_LineData[key].ToString();
        }
        catch (Exception)
        {
            return catchKey;
        }
    }

    public void LoadJson(JsonData Json_LineData)
    {
        string prefab_name = Json_LineData["prefab_name"].ToString();

        // The key is checked through IDictionary because indexing a missing key throws. Data
        // without "pos" keeps the current dragmask position.
        if (((IDictionary)Json_LineData).Contains("pos"))
        {
            string[] pos = TryGetData(Json_LineData, "pos", string.Empty).Split('|');
            // A value without a '|' splits into one part and is ignored. For example, "" gives
            // [""], while "40|-15" gives (40, -15).
            if (pos.Length >= 2)
            {
                // dragmask must be set before ChangePrefab, which copies its position to the new
                // text.
                dragmask.anchoredPosition = new Vector2(float.Parse(pos[0]), float.Parse(pos[1]));
            }
        }
        ChangePrefab(prefab_name);
    }

    public string ToJson()
    {
        string json = "\"name\":\"Edit_TipsText\",";
        // dragmask holds the text's position, and the hint's place before a prefab is chosen.
        json += "\"pos\":\"" + dragmask.anchoredPosition.x + "|" + dragmask.anchoredPosition.y + "\",";
        // Like the other editors, this returns a fragment with no enclosing braces.
        json += "\"prefab_name\":\"" + ScenePrefabName + "\"";
        return json;
    }
}
