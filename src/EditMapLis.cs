/*
 * Drives a level-picker screen for the map editor. It builds the level list from
 * MapTemplate.Lis(), appends levels that earlier sessions added (their count is kept in
 * PlayerPrefs), and loads one snapshot texture per level from the MapBrief folder. The entries are
 * shown in a recycled ListScrollRect in groups of ten, each group under a range title. Picking a
 * level opens an EditMapEditor panel and hides this screen. Closing that panel shows the screen
 * again, and re-enabling it reloads the snapshots.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;
using SBoCha;
using LitJson;
using UnityEngine.Networking;
using System.IO;
using System.Text;
using DG.Tweening;

public class EditMapLis : MonoBehaviour {
    /// <summary>
    /// Shared folder paths, each ending in a separator. An empty value means no root path has been
    /// chosen yet, and SelectLevel refuses to open the editor in that case.
    /// </summary>
    public static string MapConfig = string.Empty;
    public static string MapBrief = string.Empty;
    EditMapEditor sEditMapEditor;

    int mGroupItemCount = 10;                                           // 组件 每行显示个数

    /// <summary>
    /// Number of levels added beyond the template list. It is stored under "Edit_MapConfigAddCount"
    /// so the added levels can be rebuilt on the next start.
    /// </summary>
    int AddMapConfig;

    ScrollRect mScrollRect;
    ListScrollRect mListView;
    RectTransform mContent;

    RectTransform mGardeModel;
    RectTransform mGroupTitle;

    InputField input;
    string path;

    Dictionary<int, MapGarde> mDic_MapGarde = new Dictionary<int, MapGarde>();
    List<MapTemplate> lis_MapTemplate = MapTemplate.Lis();
    /// <summary>
    /// Kept index-aligned with lis_MapTemplate, so UpdateItemInfo can use one data index for both
    /// lists.
    /// </summary>
    List< Texture2D > mLis_Texture = new List<Texture2D>();

    private void Awake() {
        input = WJUtils.FindComponent<InputField>(gameObject, "InputPath");
        input.onEndEdit.AddListener(OnEndEditPath);
        path = PlayerPrefs.GetString("Edit_MapConfigPath", string.Empty);
        if (path != string.Empty) {
            MapConfig = path + "/MapConfig/";
            MapBrief = path + "/MapBrief/";
            input.text = path;
        }

        WJUtils.FindComponent<Button>(gameObject, "btn_update").onClick.AddListener(OnClickAddOneLevel);
        mScrollRect  = WJUtils.FindComponent<ScrollRect>(gameObject, "Scroll View");
        mListView    = WJUtils.FindComponent<ListScrollRect>(gameObject, "Content");
        mContent     = WJUtils.FindComponent<RectTransform>(gameObject, "Content");
        mGroupTitle  = WJUtils.FindComponent<RectTransform>(gameObject, "GroupTitle");
        mGardeModel  = WJUtils.FindComponent<RectTransform>(gameObject, "GardeModel");
        lis_MapTemplate = MapTemplate.Lis();
        lis_MapTemplate.RemoveAll((temp) => temp.IsNull );
        AddMapConfig = PlayerPrefs.GetInt("Edit_MapConfigAddCount", 0);
        // The added levels are appended before the textures are loaded and the list view is sized,
        // so all three agree on the count.
        for (int a = 0; a < AddMapConfig; a++) {
            NewMapConfig();
        }
        InitTexture();

        mListView.ED_UpdateItem += UpdateItemInfo;    // 订阅刷新事件
        mListView.ListViewTranCount(lis_MapTemplate.Count, InstantiateItem, mGroupItemCount, InstantiateGroup);    // 初始化几个条目用于基础显示
        Invoke("OnEnable", 0.1f);
    }
    /// <summary>
    /// 生成 一关
    /// </summary>
    void OnClickAddOneLevel() {
        // Adds one full group of ten levels. The count is saved after each one, so the stored
        // total always matches what has been appended.
        for (int a = 0; a < 10; a++) {
            AddMapConfig++;
            PlayerPrefs.SetInt("Edit_MapConfigAddCount", AddMapConfig);
            PlayerPrefs.Save();
            NewMapConfig();
        }
        InitTexture();
        mListView.ListViewTranCount(lis_MapTemplate.Count);
        mListView.UpdateShow();

        // Scrolls to the first of the new levels. For example, 120 levels grow to 130, and the
        // view moves to data index 120.
        ContentToMaxMap(lis_MapTemplate.Count-10);
    }
    void NewMapConfig() {
        // Needs at least one template left after the IsNull filter, and the last key must be
        // something int.Parse accepts. For example, a last key of "120" with MapIndex 120 gives
        // "121" and 121.
        MapTemplate temp = lis_MapTemplate[lis_MapTemplate.Count - 1];
        MapTemplate mMapTemplate = new MapTemplate();
        int index = int.Parse(temp.key) + 1;
        mMapTemplate.key = index + string.Empty;
        mMapTemplate.MapIndex = temp.MapIndex + 1;
        mMapTemplate.IsNull = false;
        lis_MapTemplate.Add(mMapTemplate);
    }
    void OnEnable() {
        InitTexture();
        mListView.UpdateShow();
    }
    /// <summary>
    /// 读取地图快照
    /// </summary>
    void InitTexture() {
        // Rebuilt in full so the texture index always matches the template index after levels are
        // added. The textures of the last load are released first.
        foreach (Texture2D old in mLis_Texture) { Destroy(old); }
        mLis_Texture.Clear();
        for (int a = 0; a < lis_MapTemplate.Count; a++) {
            Texture2D mTexture2D;
            byte[] data = ResourceManager.LoadImageByte(MapBrief, "level_" + lis_MapTemplate[a].key);
            // A file from the chosen folder takes priority. LoadImage resizes the texture to the
            // image, so 256 is only a starting size.
            if (data != null) {
                // Made only here, so a level with no file makes no texture to throw away.
                mTexture2D = new Texture2D(256, 256);
                mTexture2D.LoadImage(data);
            }
            else {
                // Falls back to a Resources asset. When neither exists, a null entry is still
                // added, which keeps the list aligned with the templates.
                mTexture2D = Resources.Load<Texture2D>(MapBrief + "level_" + lis_MapTemplate[a].key);
            }
            mLis_Texture.Add(mTexture2D);
        }
    }
    /// <summary>
    /// 将content移至 MapIndex 位置
    /// </summary>
    void ContentToMaxMap( int count  ) {
        // The item's y position is negated to become the content offset. The content tweens there
        // over one second, and the visible items are then refreshed.
        float num = mListView.GetAnchoredPositionByDataIndex(count).y;
        num = -num;
        DOTween.To(() => {
            return mContent.anchoredPosition.y;
        }, (a) => {
            mContent.anchoredPosition = new Vector2(mContent.anchoredPosition.x, a);
        }, num, 1).SetEase(Ease.OutQuart).OnComplete(()=> {
            mListView.UpdateShow();
        });
    }
    Transform InstantiateItem(int modelIndex, int dataIndex) {   // dataIndex 数据下标
        MapTemplate mMapTemplate = null;
        // A data index beyond the list is caught and leaves the template null, and that null is
        // passed to MapGarde.Create.
        try {
            mMapTemplate = lis_MapTemplate[dataIndex];
        } catch (Exception) {
        }
        RectTransform tran = Instantiate(mGardeModel, mListView.transform);
        tran.gameObject.SetActive(true);
        MapGarde mMapGarde = MapGarde.Create(mMapTemplate, tran, SelectLevel);
        mMapGarde.name = modelIndex + string.Empty;
        // Views are keyed by their model slot, which UpdateItemInfo later uses to find and refill
        // a recycled view.
        mDic_MapGarde.Add(modelIndex, mMapGarde);
        return mMapGarde.transform;
    }
    Transform InstantiateGroup(int dataIndex) {  // 传进来的dataIndex是组的下标
        RectTransform tran = Instantiate(mGroupTitle);
        // The title runs from the MapIndex of the group's first level to that value plus 9. For
        // example, group 2 starts at data index 20, so MapIndex 21 gives "21-30". The +9 does not
        // follow mGroupItemCount.
        Common.SetString(tran.gameObject, "lb_title", "@1009", new object[1] { lis_MapTemplate[dataIndex * mGroupItemCount].MapIndex.ToString() + "-" + (lis_MapTemplate[dataIndex * mGroupItemCount].MapIndex + 9).ToString() });
        return tran.transform;
    }
    void UpdateItemInfo(int modelIndex, int dataIndex) {         // 刷新回调
        // Skips slots with no created view and data indices past the end of the list.
        if (mDic_MapGarde.ContainsKey(modelIndex) && lis_MapTemplate.Count > dataIndex) {
            mDic_MapGarde[modelIndex].SetEditMapTemplate = lis_MapTemplate[dataIndex];
            mDic_MapGarde[modelIndex].SetMapTexture = mLis_Texture[dataIndex];
        }
    }
    /// <summary>
    /// 选择 地图
    /// </summary>  
    void SelectLevel(MapTemplate temp) {
        if (MapConfig == string.Empty|| MapBrief == string.Empty) {
            Debug.LogError(Common.GetString("@1078"));
            return;
        }
        // The editor gets the template, the close callback and the current folders. This screen is
        // then hidden until CloseMapEditor shows it again.
        sEditMapEditor = PanelManager.Create<EditMapEditor>("UI/Prefab/Edit/Edit_MapEditor", GameObject.Find("Canvas"),(panel)=> {
            panel.mMapTemplate = temp;
            panel.Event_CloseMapEditor = CloseMapEditor;
            panel.MapConfig = MapConfig;
            panel.MapBrief = MapBrief;
        });
        gameObject.SetActive(false);
    }
    /// <summary>
    /// 修改地图总路径
    /// </summary>
    void OnEndEditPath(string arg0) {
        // An empty entry puts the previous path back into the field and changes nothing else.
        if (arg0 == string.Empty) {
            input.text = path;
            Debug.LogError(Common.GetString("@1079"));
            return;
        }
        // For example, "/data/maps" gives "/data/maps/MapConfig/" and "/data/maps/MapBrief/". Both
        // folders are created and the root is saved.
        MapConfig = arg0 + "/MapConfig/";
        MapBrief = arg0 + "/MapBrief/";
        ResourceManager.CreateFile(MapConfig);
        ResourceManager.CreateFile(MapBrief);
        PlayerPrefs.SetString("Edit_MapConfigPath", arg0);
        path = arg0;
        PlayerPrefs.Save();
        // Reloads the snapshots from the new MapBrief folder and redraws the list.
        OnEnable();
    }
    void CloseMapEditor() {
        sEditMapEditor.DirectDestroy();
        sEditMapEditor = null;
        // Re-activating the screen triggers OnEnable, which reloads the snapshots and picks up any
        // saved by the editor.
        gameObject.SetActive(true);
    }
}
