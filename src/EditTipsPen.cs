/*
 * Places one animated pen prefab, chosen from a scrolling list of PenTemplate entries or typed
 * into the name field. A ListScrollRect reuses item views: InstantiateItem builds one view per
 * model slot, and UpdateItemInfo later binds a different template to that slot as the list
 * scrolls. Choosing a template, or finishing an edit of the name field, calls ChangePrefab.
 * ChangePrefab replaces the previous instance, plays the animator state that has the prefab's
 * name, and makes the "sp_pen" image raise EveneBtnSelect when clicked. Only the prefab name is
 * saved and loaded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class EditTipsPen : MonoBehaviour
{
    public ED_Void EveneBtnSelect;

    private EditorLis               sEditorLis;
    private RectTransform           TrackContent;       // 列表
    private RectTransform           TrackModel;         // 列表模板
    private RectTransform           Editor_Prefab;      // 编辑器

    private bool isSelect = true;
    private ListScrollRect mListView;

    private Dictionary<int, EditListItem> mDic_PenItem = new Dictionary<int, EditListItem>();

    private InputField      Input_PrefabName;

    private List<PenTemplate> lis_PenTemplate = new List<PenTemplate>();
    private string MapSpritePath = "Assets/Game/Resources/UI/Prefab/TipsPen/";

    public List<string> AllSpriteName = new List<string>();

    private GameObject         ScenePrefab;
    private string             ScenePrefabName = string.Empty;

    public bool IsSelect
    {
        get
        {
            return isSelect;
        }

        set
        {
            isSelect = value;
            // Selection here only shows or hides the shared editor panel. The pen itself has no
            // handle to toggle.
            sEditorLis.gameObject.SetActive(isSelect);
        }
    }

    void Awake ()
    {
        sEditorLis = PanelManager.Create<EditorLis>("UI/Prefab/Edit/EditorLis", this.gameObject, (panel) =>
        {
            panel.EditorTypr = EditMapEditor.TagerType.TipsPen;
        });

        Input_PrefabName = WJUtils.FindComponent<InputField>(this.gameObject, "PrefabName");
        Input_PrefabName.onEndEdit.AddListener(ChangePrefab);
        Editor_Prefab = WJUtils.FindComponent<RectTransform>(this.gameObject, "Editor_Prefab");
        TrackContent = WJUtils.FindComponent<RectTransform>(this.gameObject, "TrackContent");
        TrackModel = WJUtils.FindComponent<RectTransform>(this.gameObject, "TrackModel");
        lis_PenTemplate = PenTemplate.Lis();

        mListView = WJUtils.FindComponent<ListScrollRect>(this.gameObject, "TrackContent");
        mListView.ED_UpdateItem += this.UpdateItemInfo;
        // Passes the number of templates together with the factory that the list calls to create
        // its item views.
        mListView.ListViewTranCount(lis_PenTemplate.Count, InstantiateItem);
    }

    private Transform InstantiateItem(int modelIndex, int dataIndex)
    {
        PenTemplate temp = null;
        try
        {
            temp = lis_PenTemplate[dataIndex];
        }
        catch (Exception)
        {}
        RectTransform t = Instantiate(TrackModel, mListView.transform);
        t.gameObject.SetActive(true);

        EditListItem item = EditListItem.Create(temp, t, SelectPen, EditListItem.ItemType.Pen);
        item.name = modelIndex + string.Empty;
        // Dictionary.Add throws on a repeated key, so each model slot must be created only once.
        mDic_PenItem.Add(modelIndex, item);
        return item.transform;
    }

    private void UpdateItemInfo(int modelIndex, int dataIndex)
    {      
        // Skips slots that were never created and data indices past the end of the template list.
        if (mDic_PenItem.ContainsKey(modelIndex) && lis_PenTemplate.Count > dataIndex)
        {
            mDic_PenItem[modelIndex].SetPenTemplate = lis_PenTemplate[dataIndex];
        }
    }

    private void SelectPen(PenTemplate temp)
    {
        ChangePrefab(temp.PrefabName);
    }

    void ChangePrefab (string prefab_name)
    {
        // Only one pen instance is kept. The old one is destroyed before the new name is applied.
        if (ScenePrefab != null)
        {
            Destroy(ScenePrefab);
        }

        try
        {
            // The name is stored before the prefab is instantiated, so ToJson saves it even if
            // loading fails below.
            Input_PrefabName.text = prefab_name;
            ScenePrefabName = prefab_name;

            ScenePrefab = Common.InstantiateDump("UI/Prefab/TipsPen/" + prefab_name, this.gameObject);
            Animator animator = ScenePrefab.GetComponent<Animator>();
            // The prefab's Animator needs a state with the same name as the prefab, for example
            // prefab "pen01" plays state "pen01".
            animator.Play(prefab_name);
            Image image = WJUtils.FindComponent<Image>(ScenePrefab.gameObject, "sp_pen");
            // A missing Animator or "sp_pen" child throws, and the catch below logs it. The steps
            // before the failure keep their effect.
            image.raycastTarget = true;
            image.gameObject.AddComponent<GraphicRaycaster>();
            WJUtils.FindComponent<RectTransform>(ScenePrefab.gameObject, "sp_pen").gameObject.AddComponent<Button>().onClick.AddListener(OnClickSelect);
            OnClickOpenEditorLis();
        }
        catch (Exception)
        {
            Debug.LogError("没有这个物体的预制");
        }
    }

    private void OnClickOpenEditorLis()
    {
        // Once a prefab is placed, the prefab editor area is hidden.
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
    public void LoadJson(JsonData Json_LineData)
    {
        string prefab_name = Json_LineData["prefab_name"].ToString();
        ChangePrefab(prefab_name);
    }

    public string ToJson()
    {
        string json = "\"name\":\"Edit_TipsPen\",";
        json += "\"prefab_name\":\"" + ScenePrefabName + "\"" ;
        return json;
    }
}
