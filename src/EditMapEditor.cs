/*
 * Runs an in-game level editor that places editable pieces under EditParent, keeps one row per
 * piece in a scrolling list, tracks which piece is selected, and saves or loads the whole level as
 * JSON. Pieces are created by a button, by copying or from a saved file. In each case they pass
 * through an Instantiate method that pairs the piece component with a cloned list row in a
 * TagerData entry, gives it a free index, wires its callbacks and selects it. Lis_TagerData is the
 * shared state that selection, copy, delete and GetJson use, either by walking it in order or by
 * looking entries up by TagerIndex. Loading parses a "root" array and dispatches each element by
 * its "name". Saving opens a preview, then on timed Invoke calls captures the screen, writes the
 * JSON and a PNG thumbnail, restores the editor and may close it.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using DG.Tweening;
using UnityEngine.UI;
using System.IO;

public class EditMapEditor : EffectWidget
{
    /// <summary>
    /// Level being edited. SuperOnStart reads MapIndex for the title and key for the file name
    /// "level_" + key, which SaveSnapshoot and Snapshoot also use, so the opener must assign it
    /// before start runs.
    /// </summary>
    public MapTemplate mMapTemplate;
    /// <summary>
    /// Raised by OnClickCloseAgain to close the editor; while it is null, OnClickCloseAgain does
    /// nothing at all, not even hiding Adaptive.
    /// </summary>
    public ED_Void Event_CloseMapEditor;

    /// <summary>
    /// Parent of every piece instantiated by the creators; the creators that call SetAsFirstSibling
    /// move their piece to the front of this parent's children.
    /// </summary>
    private RectTransform EditParent;
    /// <summary>
    /// Template row cloned into ObjContent for each piece; every clone is activated right after
    /// Instantiate, whatever the template's own active state, and carries the Name text, Select
    /// mark and Button that TagerData and the creators look up.
    /// </summary>
    private RectTransform TagerModel;
    private RectTransform ObjContent;
    private RectTransform ListPanel;
    private RectTransform An_Spine;
    /// <summary>
    /// Close confirmation, hidden at awake, shown by OnClickClose and hidden again by
    /// OnClickSaveAgain.
    /// </summary>
    private RectTransform CloseTips;
    /// <summary>
    /// Run as the last step of Thumbnail, at the very end of a save; OnClickSaveAgain adds
    /// OnClickCloseAgain here so the editor closes only after the thumbnail PNG has been written.
    /// </summary>
    private ED_Void OnClickSaveOver;
    /// <summary>
    /// First argument given to ResourceManager.LoadFile in SuperOnStart and
    /// ResourceManager.CreateFile in SaveSnapshoot, paired with the name "level_" + key, so load
    /// and save address the same file.
    /// </summary>
    public string MapConfig = string.Empty;
    /// <summary>
    /// Directory for the thumbnail; Snapshoot builds MapBrief + "/level_" + key + ".png" and writes
    /// it through System.IO directly.
    /// </summary>
    public string MapBrief = string.Empty;
    private string SpinePath = string.Empty;
    /// <summary>
    /// Panel holding the sStar field; hidden at awake and toggled by Btn_SetLength.
    /// </summary>
    private RectTransform mSetLengthPanel;
    /// <summary>
    /// Text field whose value becomes slength when editing ends; LengthLoadJson also fills it from
    /// the saved "three" value.
    /// </summary>
    private InputField sStar;
    /// <summary>
    /// During a save, mEdit is hidden and mSnapshoot shows the 1024 by 1024 capture until Thumbnail
    /// swaps them back.
    /// </summary>
    private RectTransform mEdit;
    private RawImage mSnapshoot;
    private RectTransform Drag_ball;
    private Image Level_ball;
    /// <summary>
    /// One entry per editable piece in creation order. GetJson writes the entries in this order, so
    /// it is also the order in which LoadJson recreates them. TagerIndex values stay unique because
    /// GetTagerIndex only hands out an index that no entry holds, and the select, copy and delete
    /// callbacks depend on that uniqueness.
    /// </summary>
    private List<TagerData> Lis_TagerData = new List<TagerData>();

    /// <summary>
    /// Names of the add buttons. Only fixation_01 to fixation_21, other_05, other_06 and other_10
    /// are wired in SuperOnAwake and handled in OnClickAddObj; any other value reaches the default
    /// case and adds nothing.
    /// </summary>
    enum AddBtnType
    {
        fixation_01, fixation_02, fixation_03, fixation_04, fixation_05, fixation_06, fixation_07, fixation_08, fixation_09, fixation_10,
        fixation_11, fixation_12, fixation_13, fixation_14, fixation_15, fixation_16, fixation_17, fixation_18, fixation_19, fixation_20,
        fixation_21,
        solid_00_01, solid_00_02, solid_00_03, solid_00_04, solid_00_05, solid_00_06, solid_00_07,
        solid_01_01, solid_01_02, solid_01_03, solid_01_04, solid_01_05, solid_01_06, solid_01_07,
        solid_02_01, solid_02_02, solid_02_03, solid_02_04, solid_02_05, solid_02_06, solid_02_07,
        solid_03_01,
        other_00, other_01, other_02, other_03, other_04, other_05, other_06, other_07, other_08, other_09,
        other_10, other_11, other_12, other_13, other_14, other_15, other_16,
    }

    /// <summary>
    /// Object named Adaptive under this panel's parent. Btn_Adaptive toggles it; OpenPreview hides
    /// it and OnEndPreview restores it only if it was visible; OnClickCloseAgain hides it before
    /// closing.
    /// </summary>
    GameObject Adaptive;

    /// <summary>
    /// Kind of piece an entry holds; CopyThisObject, DestroyLine, SetEditShowHide and GetJson all
    /// switch on it to pick which component field of TagerData to use.
    /// </summary>
    public enum TagerType
    {
        /// <summary>
        /// 线
        /// </summary>
        Line, Trajectory, SolidObj,
        Spine,
        Ball, Image, NoDraw,
        Tips, TipsArc, TipsText, TipsPen,
        Prefab, Portal, AirFan, Rocket, Conveyor, MountPoint, Antigravity, Rubber, FallCoin, Pig, Fix
    }

    /// <summary>
    /// Links one piece component to its row in the list. Each constructor sets exactly one
    /// component field, the one matching eTagerType, and leaves the rest null, so callers must
    /// switch on eTagerType before touching a component. Each constructor also writes the row label
    /// into the row's Name child and finds the Select child that marks the selection.
    /// </summary>
    private class TagerData
    {
        /// <summary>
        /// Key used by the select, copy and delete callbacks. It is fixed at construction, so the
        /// delegates that capture the entry keep finding the same entry even after other entries
        /// are removed.
        /// </summary>
        public int TagerIndex;
        public TagerType eTagerType;
        public EditFix sFix;
        public EditPig sEditPig;
        public EditFallCoin sEditFallCoin;
        public EditRubber sEditRubber;
        public EditAntigravity sEditAntigravity;
        public EditMountPoint sEditMountPoint;
        public EditConveyor sEditConveyor;
        public EditRocket sEditRocket;
        public EditAirFan sEditAirFan;
        public EditPortal sEditPortal;
        public EditPrefab sEditPrefab;
        public EditSpine sEditSpine;
        public EditImage sEditImage;
        public EditTips sEditTips;
        public EditTipsArc sEditTipsArc;
        public EditTipsText sEditTipsText;
        public EditTipsPen sEditTipsPen;
        public EditNoDraw sEditNoDraw;
        public EditDrawLine sEditDrawLine;
        public EditSolidObj sEditSolidObj;
        public EditTrajectory sEditTrajectory;

        /// <summary>
        /// Row cloned from TagerModel; DestroyLine destroys it together with the piece.
        /// </summary>
        public RectTransform TagerObj;
        /// <summary>
        /// Selection mark inside the row; SetEditShowHide shows or hides it for every type of
        /// entry.
        /// </summary>
        public RectTransform Rect_Select;

        /// <summary>
        /// Each overload fixes eTagerType to the kind of its piece argument, so the C# overload
        /// chosen from the argument's static type decides the entry's kind. A new piece type
        /// therefore needs its own overload, a field and a case in each switch.
        /// </summary>
        public TagerData(int index, RectTransform tager, EditPrefab piece)
        {
            TagerIndex = index;
            eTagerType = TagerType.Prefab;
            sEditPrefab = piece;
            TagerObj = tager;
            tager.gameObject.FindComponent<Text>("Name").text = TagerIndex + "预制";
            Rect_Select = tager.gameObject.FindComponent<RectTransform>("Select");
        }
        public TagerData(int index, RectTransform tager, EditSpine piece)
        {
            TagerIndex = index;
            eTagerType = TagerType.Spine;
            sEditSpine = piece;
            TagerObj = tager;
            tager.gameObject.FindComponent<Text>("Name").text = "Spine";
            Rect_Select = tager.gameObject.FindComponent<RectTransform>("Select");
        }
        public TagerData(int index, RectTransform tager, EditTipsPen piece)
        {
            TagerIndex = index;
            eTagerType = TagerType.TipsPen;
            sEditTipsPen = piece;
            TagerObj = tager;
            tager.gameObject.FindComponent<Text>("Name").text = index + "- 笔提示";
            Rect_Select = tager.gameObject.FindComponent<RectTransform>("Select");
        }
        public TagerData(int index, RectTransform tager, EditTipsText piece)
        {
            TagerIndex = index;
            eTagerType = TagerType.TipsText;
            sEditTipsText = piece;
            TagerObj = tager;
            tager.gameObject.FindComponent<Text>("Name").text = index + "- 文字提示";
            Rect_Select = tager.gameObject.FindComponent<RectTransform>("Select");
        }
        public TagerData(int index, RectTransform tager, EditTipsArc piece)
        {
            TagerIndex = index;
            eTagerType = TagerType.TipsArc;
            sEditTipsArc = piece;
            TagerObj = tager;
            tager.gameObject.FindComponent<Text>("Name").text = index + "- 引导提示";
            Rect_Select = tager.gameObject.FindComponent<RectTransform>("Select");
        }
        public TagerData(int index, RectTransform tager, EditTips piece)
        {
            TagerIndex = index;
            eTagerType = TagerType.Tips;
            sEditTips = piece;
            TagerObj = tager;
            tager.gameObject.FindComponent<Text>("Name").text = index + "- 引导提示";
            Rect_Select = tager.gameObject.FindComponent<RectTransform>("Select");
        }
        public TagerData(int index, RectTransform tager, EditNoDraw piece)
        {
            TagerIndex = index;
            eTagerType = TagerType.NoDraw;
            sEditNoDraw = piece;
            TagerObj = tager;
            tager.gameObject.FindComponent<Text>("Name").text = index + "- 禁止画线";
            Rect_Select = tager.gameObject.FindComponent<RectTransform>("Select");
        }
        public TagerData(int index, RectTransform tager, EditImage piece)
        {
            TagerIndex = index;
            eTagerType = TagerType.Image;
            sEditImage = piece;
            TagerObj = tager;
            tager.gameObject.FindComponent<Text>("Name").text = index + "- 图片";
            Rect_Select = tager.gameObject.FindComponent<RectTransform>("Select");
        }
        public TagerData(int index, RectTransform tager, EditDrawLine piece)
        {
            TagerIndex = index;
            eTagerType = TagerType.Line;
            sEditDrawLine = piece;
            TagerObj = tager;
            tager.gameObject.FindComponent<Text>("Name").text = index + "- 线";
            Rect_Select = tager.gameObject.FindComponent<RectTransform>("Select");
        }
        public TagerData(int index, RectTransform tager, EditSolidObj piece)
        {
            TagerIndex = index;
            eTagerType = TagerType.SolidObj;
            sEditSolidObj = piece;
            TagerObj = tager;
            tager.gameObject.FindComponent<Text>("Name").text = index + "- 特殊物体";
            Rect_Select = tager.gameObject.FindComponent<RectTransform>("Select");
        }
        public TagerData(int index, RectTransform tager, EditTrajectory piece)
        {
            TagerIndex = index;
            eTagerType = TagerType.Trajectory;
            sEditTrajectory = piece;
            TagerObj = tager;
            tager.gameObject.FindComponent<Text>("Name").text = index + "- 弧线";
            Rect_Select = tager.gameObject.FindComponent<RectTransform>("Select");
        }
        public TagerData(int index, RectTransform tager, EditPortal piece)
        {
            TagerIndex = index;
            eTagerType = TagerType.Portal;
            sEditPortal = piece;
            TagerObj = tager;
            tager.gameObject.FindComponent<Text>("Name").text = index + "- 传送门";
            Rect_Select = tager.gameObject.FindComponent<RectTransform>("Select");
        }
        public TagerData(int index, RectTransform tager, EditAirFan piece)
        {
            TagerIndex = index;
            eTagerType = TagerType.AirFan;
            sEditAirFan = piece;
            TagerObj = tager;
            tager.gameObject.FindComponent<Text>("Name").text = index + "- 风扇";
            Rect_Select = tager.gameObject.FindComponent<RectTransform>("Select");
        }
        public TagerData(int index, RectTransform tager, EditRocket piece)
        {
            TagerIndex = index;
            eTagerType = TagerType.Rocket;
            sEditRocket = piece;
            TagerObj = tager;
            tager.gameObject.FindComponent<Text>("Name").text = index + "- 火箭";
            Rect_Select = tager.gameObject.FindComponent<RectTransform>("Select");
        }
        public TagerData(int index, RectTransform tager, EditConveyor piece)
        {
            TagerIndex = index;
            eTagerType = TagerType.Conveyor;
            sEditConveyor = piece;
            TagerObj = tager;
            tager.gameObject.FindComponent<Text>("Name").text = index + "- 传送门";
            Rect_Select = tager.gameObject.FindComponent<RectTransform>("Select");
        }
        public TagerData(int index, RectTransform tager, EditMountPoint piece)
        {
            TagerIndex = index;
            eTagerType = TagerType.MountPoint;
            sEditMountPoint = piece;
            TagerObj = tager;
            tager.gameObject.FindComponent<Text>("Name").text = index + "- 传送门";
            Rect_Select = tager.gameObject.FindComponent<RectTransform>("Select");
        }
        public TagerData(int index, RectTransform tager, EditAntigravity piece)
        {
            TagerIndex = index;
            eTagerType = TagerType.Antigravity;
            sEditAntigravity = piece;
            TagerObj = tager;
            tager.gameObject.FindComponent<Text>("Name").text = index + "- 反重力";
            Rect_Select = tager.gameObject.FindComponent<RectTransform>("Select");
        }
        public TagerData(int index, RectTransform tager, EditRubber piece)
        {
            TagerIndex = index;
            eTagerType = TagerType.Rubber;
            sEditRubber = piece;
            TagerObj = tager;
            tager.gameObject.FindComponent<Text>("Name").text = index + "- 弹簧";
            Rect_Select = tager.gameObject.FindComponent<RectTransform>("Select");
        }
        public TagerData(int index, RectTransform tager, EditFallCoin piece)
        {
            TagerIndex = index;
            eTagerType = TagerType.FallCoin;
            sEditFallCoin = piece;
            TagerObj = tager;
            tager.gameObject.FindComponent<Text>("Name").text = TagerIndex + "- 金币堆";
            Rect_Select = tager.gameObject.FindComponent<RectTransform>("Select");
        }
        public TagerData(int index, RectTransform tager, EditPig piece)
        {
            TagerIndex = index;
            eTagerType = TagerType.Pig;
            sEditPig = piece;
            TagerObj = tager;
            tager.gameObject.FindComponent<Text>("Name").text = TagerIndex + "- 存钱罐";
            Rect_Select = tager.gameObject.FindComponent<RectTransform>("Select");
        }
        public TagerData(int index, RectTransform tager, EditFix piece)
        {
            TagerIndex = index;
            eTagerType = TagerType.Fix;
            sFix = piece;
            TagerObj = tager;
            tager.gameObject.FindComponent<Text>("Name").text = TagerIndex + "- 固定块";
            Rect_Select = tager.gameObject.FindComponent<RectTransform>("Select");
        }
    }

    /// <summary>
    /// Looks up child objects by name and wires every button once. Each add button passes a fixed
    /// AddBtnType through a delegate, so a new button needs both a line here and a case in
    /// OnClickAddObj.
    /// </summary>
    protected override void SuperOnAwake()
    {
        base.SuperOnAwake();
        EditParent = this.gameObject.FindComponent<RectTransform>("EditParent");
        TagerModel = this.gameObject.FindComponent<RectTransform>("TagerModel");
        ObjContent = this.gameObject.FindComponent<RectTransform>("ObjContent");
        ListPanel = this.gameObject.FindComponent<RectTransform>("ListPanel");
        An_Spine = this.gameObject.FindComponent<RectTransform>("An_Spine");
        CloseTips = this.gameObject.FindComponent<RectTransform>("CloseTips");
        // Adaptive is searched under the parent rather than under this panel, so the editor must
        // be placed next to that object in the hierarchy.
        Adaptive = transform.parent.gameObject.FindComponent<RectTransform>("Adaptive").gameObject;
        // Hidden until Btn_close asks for confirmation.
        CloseTips.gameObject.SetActive(false);
        this.gameObject.FindComponent<Button>("SaveAgain").onClick.AddListener(OnClickSaveAgain);
        this.gameObject.FindComponent<Button>("Close").onClick.AddListener(OnClickCloseAgain);
        mEdit = this.gameObject.FindComponent<RectTransform>("Edit");
        mSnapshoot = this.gameObject.FindComponent<RawImage>("Snapshoot");
        mSetLengthPanel = this.gameObject.FindComponent<RectTransform>("length");
        sStar = this.gameObject.FindComponent<InputField>("sStar");
        // slength is only updated when editing ends, not on each keystroke, so a save during
        // typing uses the last committed value.
        sStar.onEndEdit.AddListener(OnEndEditsStar);
        this.gameObject.FindComponent<Button>("Btn_ShowPanel").onClick.AddListener(OnClickShowOrHideSelf);
        this.gameObject.FindComponent<Button>("Btn_SetLength").onClick.AddListener(OnClickSetLength);
        this.gameObject.FindComponent<Button>("fixation_01").onClick.AddListener(delegate { OnClickAddObj(AddBtnType.fixation_01); });
        this.gameObject.FindComponent<Button>("fixation_02").onClick.AddListener(delegate { OnClickAddObj(AddBtnType.fixation_02); });
        this.gameObject.FindComponent<Button>("fixation_03").onClick.AddListener(delegate { OnClickAddObj(AddBtnType.fixation_03); });
        this.gameObject.FindComponent<Button>("fixation_04").onClick.AddListener(delegate { OnClickAddObj(AddBtnType.fixation_04); });
        this.gameObject.FindComponent<Button>("fixation_05").onClick.AddListener(delegate { OnClickAddObj(AddBtnType.fixation_05); });
        this.gameObject.FindComponent<Button>("fixation_06").onClick.AddListener(delegate { OnClickAddObj(AddBtnType.fixation_06); });
        this.gameObject.FindComponent<Button>("fixation_07").onClick.AddListener(delegate { OnClickAddObj(AddBtnType.fixation_07); });
        this.gameObject.FindComponent<Button>("fixation_08").onClick.AddListener(delegate { OnClickAddObj(AddBtnType.fixation_08); });
        this.gameObject.FindComponent<Button>("fixation_09").onClick.AddListener(delegate { OnClickAddObj(AddBtnType.fixation_09); });
        this.gameObject.FindComponent<Button>("fixation_10").onClick.AddListener(delegate { OnClickAddObj(AddBtnType.fixation_10); });
        this.gameObject.FindComponent<Button>("fixation_11").onClick.AddListener(delegate { OnClickAddObj(AddBtnType.fixation_11); });
        this.gameObject.FindComponent<Button>("fixation_12").onClick.AddListener(delegate { OnClickAddObj(AddBtnType.fixation_12); });
        this.gameObject.FindComponent<Button>("fixation_13").onClick.AddListener(delegate { OnClickAddObj(AddBtnType.fixation_13); });
        this.gameObject.FindComponent<Button>("fixation_14").onClick.AddListener(delegate { OnClickAddObj(AddBtnType.fixation_14); });
        this.gameObject.FindComponent<Button>("fixation_15").onClick.AddListener(delegate { OnClickAddObj(AddBtnType.fixation_15); });
        this.gameObject.FindComponent<Button>("fixation_16").onClick.AddListener(delegate { OnClickAddObj(AddBtnType.fixation_16); });
        this.gameObject.FindComponent<Button>("fixation_17").onClick.AddListener(delegate { OnClickAddObj(AddBtnType.fixation_17); });
        this.gameObject.FindComponent<Button>("fixation_18").onClick.AddListener(delegate { OnClickAddObj(AddBtnType.fixation_18); });
        this.gameObject.FindComponent<Button>("fixation_19").onClick.AddListener(delegate { OnClickAddObj(AddBtnType.fixation_19); });
        this.gameObject.FindComponent<Button>("fixation_20").onClick.AddListener(delegate { OnClickAddObj(AddBtnType.fixation_20); });
        this.gameObject.FindComponent<Button>("fixation_21").onClick.AddListener(delegate { OnClickAddObj(AddBtnType.fixation_21); });
        this.gameObject.FindComponent<Button>("other_05").onClick.AddListener(delegate { OnClickAddObj(AddBtnType.other_05); });
        this.gameObject.FindComponent<Button>("other_06").onClick.AddListener(delegate { OnClickAddObj(AddBtnType.other_06); });
        this.gameObject.FindComponent<Button>("other_10").onClick.AddListener(delegate { OnClickAddObj(AddBtnType.other_10); });
        this.gameObject.FindComponent<Button>("Btn_Preview").onClick.AddListener(OnClickPreview);
        this.gameObject.FindComponent<Button>("Btn_Save").onClick.AddListener(OnClickSave);
        this.gameObject.FindComponent<Button>("Btn_close").onClick.AddListener(OnClickClose);
        this.gameObject.FindComponent<Button>("Btn_Adaptive").onClick.AddListener(OnClickAdaptive);
        // Clicks on the parent's BackGround clear the selection through SelectTager's -999 value.
        this.transform.parent.gameObject.FindComponent<Button>("BackGround").onClick.AddListener(OnClickNoSelect);
        this.gameObject.FindComponent<Button>("btn_solid").onClick.AddListener(delegate () { OnClickChangeList("btn_solid"); });
        this.gameObject.FindComponent<Button>("btn_other").onClick.AddListener(delegate () { OnClickChangeList("btn_other"); });
        this.gameObject.FindComponent<Button>("Btn_Guide").onClick.AddListener(OnClickGuide);
        // At start only the solid list is visible, the same list arrangement that btn_solid
        // selects in OnClickChangeList.
        this.gameObject.FindComponent<RectTransform>("OtherScroll").gameObject.SetActive(false);
        // The length panel starts hidden and is toggled by Btn_SetLength.
        mSetLengthPanel.gameObject.SetActive(false);
    }

    protected override void SuperOnStart()
    {
        base.SuperOnStart();
        // Fills the level title from a string looked up by key with MapIndex as its argument.
        this.gameObject.FindComponent<Text>("tx_level").text = Common.GetString("@1009", mMapTemplate.MapIndex);
        // The saved level is looked up as "level_" + key, e.g. key 12 gives "level_12", the same
        // name SaveSnapshoot writes to.
        string json = ResourceManager.LoadFile(MapConfig, "level_" + mMapTemplate.key);
        // A level with no saved data starts with one Pig piece (index 0) and one FallCoin piece
        // (index 1), and the FallCoin ends selected since it is created last. Returning here skips
        // LoadJson, which would refuse the empty string anyway.
        if (json == string.Empty || json == null)
        {
            InstantiatePig();
            InstantiateFallCoin();
            return;
        }
        // Existing data recreates every piece; the return value of LoadJson is not checked because
        // empty input was already handled above.
        LoadJson(json);
    }

    /// <summary>
    /// True while the list panel sits at x = 0.
    /// </summary>
    bool isShow = true;
    void OnClickShowOrHideSelf()
    {
        if (isShow)
        {
            // Tweens only the x of ListPanel over 0.3 s and forces y to 0 on every step. Hiding
            // moves x to the panel's own width, e.g. a width of 320 slides it from 0 to 320;
            // showing moves it back to 0.
            DOTween.To(() => ListPanel.anchoredPosition.x, a => ListPanel.anchoredPosition = new Vector2(a, 0), ListPanel.sizeDelta.x, 0.3f);
        }
        else
        {
            DOTween.To(() => ListPanel.anchoredPosition.x, a => ListPanel.anchoredPosition = new Vector2(a, 0), 0, 0.3f);
        }
        // The flag flips at once, before the tween ends, so a second click mid-tween starts the
        // opposite tween from the current x.
        isShow = !isShow;
    }
    void OnClickSetLength()
    {
        mSetLengthPanel.gameObject.SetActive(!mSetLengthPanel.gameObject.activeSelf);
    }
    /// <summary>
    /// Value written as "three" in the Edit_Length record; set from sStar or from the file.
    /// </summary>
    private float slength = 0;
    void OnEndEditsStar(string str)
    {
        // TryParse stores 0 when the text is not a number, so clearing the field, or typing
        // letters, saves 0 as the length.
        float.TryParse(str, out slength);
    }

    /// <summary>
    /// Maps each wired add button to a creator. Each fixation button passes a prefab name under
    /// UI/Prefab/Edit, so fixation_07 creates Edit_Fix07; the same names appear as cases in
    /// CreatePrefabForJson so a loaded piece uses the same prefab.
    /// </summary>
    void OnClickAddObj(AddBtnType type)
    {
        switch (type)
        {
            case AddBtnType.fixation_01:
                InstantiateFix("Edit_Fix01");
                break;
            case AddBtnType.fixation_02:
                InstantiateFix("Edit_Fix02");
                break;
            case AddBtnType.fixation_03:
                InstantiateFix("Edit_Fix03");
                break;
            case AddBtnType.fixation_04:
                InstantiateFix("Edit_Fix04");
                break;
            case AddBtnType.fixation_05:
                InstantiateFix("Edit_Fix05");
                break;
            case AddBtnType.fixation_06:
                InstantiateFix("Edit_Fix06");
                break;
            case AddBtnType.fixation_07:
                InstantiateFix("Edit_Fix07");
                break;
            case AddBtnType.fixation_08:
                InstantiateFix("Edit_Fix08");
                break;
            case AddBtnType.fixation_09:
                InstantiateFix("Edit_Fix09");
                break;
            case AddBtnType.fixation_10:
                InstantiateFix("Edit_Fix10");
                break;
            case AddBtnType.fixation_11:
                InstantiateFix("Edit_Fix11");
                break;
            case AddBtnType.fixation_12:
                InstantiateFix("Edit_Fix12");
                break;
            case AddBtnType.fixation_13:
                InstantiateFix("Edit_Fix13");
                break;
            case AddBtnType.fixation_14:
                InstantiateFix("Edit_Fix14");
                break;
            case AddBtnType.fixation_15:
                InstantiateFix("Edit_Fix15");
                break;
            case AddBtnType.fixation_16:
                InstantiateFix("Edit_Fix16");
                break;
            case AddBtnType.fixation_17:
                InstantiateFix("Edit_Fix17");
                break;
            case AddBtnType.fixation_18:
                InstantiateFix("Edit_Fix18");
                break;
            case AddBtnType.fixation_19:
                InstantiateFix("Edit_Fix19");
                break;
            case AddBtnType.fixation_20:
                InstantiateFix("Edit_Fix20");
                break;
            case AddBtnType.fixation_21:
                InstantiateFix("Edit_Fix21");
                break;
            case AddBtnType.other_05:
                InstantiateTipsText();
                break;
            case AddBtnType.other_06:
                InstantiateTips();
                break;
            case AddBtnType.other_10:
                InstantiateTipsPen();
                break;
            default: break;
        }
    }

    void OnClickSpine()
    {
        InstantiateSpine();
    }

    #region 实例化工具块
    /// <summary>
    /// The pattern most creators share: instantiate the piece prefab under EditParent and clone a
    /// list row, pick a free index, then wrap both in TagerData. Next, hook the piece's select
    /// callback and the row's click to SelectTager, hook the piece's delete and copy buttons,
    /// append the entry and select it. The returned component lets CreatePrefabForJson load saved
    /// values right after creation.
    /// </summary>
    EditSpine InstantiateSpine()
    {
        GameObject objDump = Common.InstantiateDump("UI/Prefab/Edit/Edit_Spine", EditParent.gameObject);
        RectTransform tager = Instantiate(TagerModel, ObjContent.transform);
        tager.gameObject.SetActive(true);
        EditSpine piece = objDump.gameObject.GetComponent<EditSpine>();
        int index = GetTagerIndex();
        // The row object is named after its index, e.g. "3"; some creators skip this step and keep
        // the clone's default name.
        tager.name = index + string.Empty;
        TagerData tagerData = new TagerData(index, tager, piece);
        // The delegates capture the entry itself and read TagerIndex when they fire, so they stay
        // correct however the list changes later.
        piece.EveneBtnSelect = delegate () { SelectTager(tagerData.TagerIndex); };
        tager.GetComponent<Button>().onClick.AddListener(delegate { SelectTager(tagerData.TagerIndex); });
        // This prefab has both a DestroySelf and a DestroyLine button, and both remove the same
        // entry.
        objDump.gameObject.FindComponent<Button>("DestroySelf").onClick.AddListener(delegate { DestroyLine(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("DestroyLine").onClick.AddListener(delegate { DestroyLine(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("Copy").onClick.AddListener(delegate { CopyThisObject(tagerData.TagerIndex); });
        Lis_TagerData.Add(tagerData);
        // Selecting after the Add deselects every other entry and marks the new one; selecting
        // before the Add would leave the new piece outside the loop.
        SelectTager(tagerData.TagerIndex);
        return piece;
    }
    void OnClickLine()
    {
        InstantiateLine();
    }
    EditDrawLine InstantiateLine()
    {
        RectTransform tager = Instantiate(TagerModel, ObjContent.transform);
        tager.gameObject.SetActive(true);
        // Unlike the other creators, the row is cloned before the piece prefab; the resulting
        // entry is the same.
        GameObject objDump = Common.InstantiateDump("UI/Prefab/Edit/Edit_Line", EditParent.gameObject);
        EditDrawLine piece = objDump.gameObject.GetComponent<EditDrawLine>();
        // The line piece's type is set before its entry exists, so the component is configured
        // before any selection reaches it.
        piece.ChangeType(EditDrawLine.LineType.Line, false);
        int index = GetTagerIndex();
        tager.name = index + string.Empty;
        TagerData tagerData = new TagerData(index, tager, piece);
        piece.EveneBtnSelect = delegate () { SelectTager(tagerData.TagerIndex); };
        tager.GetComponent<Button>().onClick.AddListener(delegate { SelectTager(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("DestroyLine").onClick.AddListener(delegate { DestroyLine(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("Copy").onClick.AddListener(delegate { CopyThisObject(tagerData.TagerIndex); });
        Lis_TagerData.Add(tagerData);
        SelectTager(tagerData.TagerIndex);
        return piece;
    }
    void OnClickTrajectory()
    {
        InstantiateTrajectory();
    }
    EditTrajectory InstantiateTrajectory()
    {
        GameObject objDump = Common.InstantiateDump("UI/Prefab/Edit/Edit_Trajectory", EditParent.gameObject);
        RectTransform tager = Instantiate(TagerModel, ObjContent.transform);
        tager.gameObject.SetActive(true);
        EditTrajectory piece = objDump.gameObject.GetComponent<EditTrajectory>();
        int index = GetTagerIndex();
        tager.name = index + string.Empty;
        TagerData tagerData = new TagerData(index, tager, piece);
        piece.EveneBtnSelect = delegate () { SelectTager(tagerData.TagerIndex); };
        tager.GetComponent<Button>().onClick.AddListener(delegate { SelectTager(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("DestroyLine").onClick.AddListener(delegate { DestroyLine(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("Copy").onClick.AddListener(delegate { CopyThisObject(tagerData.TagerIndex); });
        Lis_TagerData.Add(tagerData);
        SelectTager(tagerData.TagerIndex);
        return piece;
    }
    void OnClickSolidCircle()
    {
        InstantiateSolidCircle();
    }
    EditSolidObj InstantiateSolidCircle()
    {
        GameObject objDump = Common.InstantiateDump("UI/Prefab/Edit/Edit_SolidObj", EditParent.gameObject);
        RectTransform tager = Instantiate(TagerModel, ObjContent.transform);
        tager.gameObject.SetActive(true);
        EditSolidObj piece = objDump.gameObject.GetComponent<EditSolidObj>();
        // One prefab serves circle, rectangle and triangle. eObjType is set before the component
        // is registered, and the loader uses the saved "type" to pick among InstantiateSolidCircle,
        // InstantiateSolidRectangle and InstantiateSolidTriangle.
        piece.eObjType = EditSolidObj.ObjType.Circle;
        int index = GetTagerIndex();
        tager.name = index + string.Empty;
        TagerData tagerData = new TagerData(index, tager, piece);
        piece.EveneBtnSelect = delegate () { SelectTager(tagerData.TagerIndex); };
        tager.GetComponent<Button>().onClick.AddListener(delegate { SelectTager(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("DestroyLine").onClick.AddListener(delegate { DestroyLine(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("Copy").onClick.AddListener(delegate { CopyThisObject(tagerData.TagerIndex); });
        Lis_TagerData.Add(tagerData);
        SelectTager(tagerData.TagerIndex);
        return piece;
    }
    void OnClickSolidRectangle()
    {
        InstantiateSolidRectangle();
    }
    EditSolidObj InstantiateSolidRectangle()
    {
        GameObject objDump = Common.InstantiateDump("UI/Prefab/Edit/Edit_SolidObj", EditParent.gameObject);
        RectTransform tager = Instantiate(TagerModel, ObjContent.transform);
        tager.gameObject.SetActive(true);
        EditSolidObj piece = objDump.gameObject.GetComponent<EditSolidObj>();
        // Same prefab as the circle, with the rectangle shape chosen before the entry is
        // registered.
        piece.eObjType = EditSolidObj.ObjType.Rectangle;
        int index = GetTagerIndex();
        tager.name = index + string.Empty;
        TagerData tagerData = new TagerData(index, tager, piece);
        piece.EveneBtnSelect = delegate () { SelectTager(tagerData.TagerIndex); };
        tager.GetComponent<Button>().onClick.AddListener(delegate { SelectTager(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("DestroyLine").onClick.AddListener(delegate { DestroyLine(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("Copy").onClick.AddListener(delegate { CopyThisObject(tagerData.TagerIndex); });
        Lis_TagerData.Add(tagerData);
        SelectTager(tagerData.TagerIndex);
        return piece;
    }
    void OnClickSolidTriangle()
    {
        InstantiateSolidTriangle();
    }
    EditSolidObj InstantiateSolidTriangle()
    {
        GameObject objDump = Common.InstantiateDump("UI/Prefab/Edit/Edit_SolidObj", EditParent.gameObject);
        RectTransform tager = Instantiate(TagerModel, ObjContent.transform);
        tager.gameObject.SetActive(true);
        EditSolidObj piece = objDump.gameObject.GetComponent<EditSolidObj>();
        // Same prefab as the circle, with the triangle shape chosen before the entry is
        // registered.
        piece.eObjType = EditSolidObj.ObjType.Triangle;
        int index = GetTagerIndex();
        tager.name = index + string.Empty;
        TagerData tagerData = new TagerData(index, tager, piece);
        piece.EveneBtnSelect = delegate () { SelectTager(tagerData.TagerIndex); };
        tager.GetComponent<Button>().onClick.AddListener(delegate { SelectTager(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("DestroyLine").onClick.AddListener(delegate { DestroyLine(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("Copy").onClick.AddListener(delegate { CopyThisObject(tagerData.TagerIndex); });
        Lis_TagerData.Add(tagerData);
        SelectTager(tagerData.TagerIndex);
        return piece;
    }
    void OnClickImage()
    {
        InstantiateImage();
    }
    EditImage InstantiateImage()
    {
        GameObject objDump = Common.InstantiateDump("UI/Prefab/Edit/Edit_Image", EditParent.gameObject);
        RectTransform tager = Instantiate(TagerModel, ObjContent.transform);
        tager.gameObject.SetActive(true);
        EditImage piece = objDump.gameObject.GetComponent<EditImage>();
        int index = GetTagerIndex();
        tager.name = index + string.Empty;
        TagerData tagerData = new TagerData(index, tager, piece);
        piece.EveneBtnSelect = delegate () { SelectTager(tagerData.TagerIndex); };
        tager.GetComponent<Button>().onClick.AddListener(delegate { SelectTager(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("DestroyLine").onClick.AddListener(delegate { DestroyLine(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("Copy").onClick.AddListener(delegate { CopyThisObject(tagerData.TagerIndex); });
        Lis_TagerData.Add(tagerData);
        SelectTager(tagerData.TagerIndex);
        return piece;
    }
    void OnClickNoDraw()
    {
        InstantiateNoDraw();
    }
    EditNoDraw InstantiateNoDraw()
    {
        GameObject objDump = Common.InstantiateDump("UI/Prefab/Edit/Edit_NoDraw", EditParent.gameObject);
        RectTransform tager = Instantiate(TagerModel, ObjContent.transform);
        tager.gameObject.SetActive(true);
        EditNoDraw piece = objDump.gameObject.GetComponent<EditNoDraw>();
        int index = GetTagerIndex();
        // No row name is set here, so the row keeps the clone's default name; lookups use
        // TagerIndex, not the name.
        TagerData tagerData = new TagerData(index, tager, piece);
        piece.EveneBtnSelect = delegate () { SelectTager(tagerData.TagerIndex); };
        tager.GetComponent<Button>().onClick.AddListener(delegate { SelectTager(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("DestroyLine").onClick.AddListener(delegate { DestroyLine(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("Copy").onClick.AddListener(delegate { CopyThisObject(tagerData.TagerIndex); });
        Lis_TagerData.Add(tagerData);
        SelectTager(tagerData.TagerIndex);
        return piece;
    }
    void OnClickTips()
    {
        InstantiateTips();
    }
    EditTips InstantiateTips()
    {
        GameObject objDump = Common.InstantiateDump("UI/Prefab/Edit/Edit_Tips", EditParent.gameObject);
        RectTransform tager = Instantiate(TagerModel, ObjContent.transform);
        tager.gameObject.SetActive(true);
        EditTips piece = objDump.gameObject.GetComponent<EditTips>();
        int index = GetTagerIndex();
        tager.name = index + string.Empty;
        TagerData tagerData = new TagerData(index, tager, piece);
        piece.EveneBtnSelect = delegate () { SelectTager(tagerData.TagerIndex); };
        tager.GetComponent<Button>().onClick.AddListener(delegate { SelectTager(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("DestroyLine").onClick.AddListener(delegate { DestroyLine(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("Copy").onClick.AddListener(delegate { CopyThisObject(tagerData.TagerIndex); });
        Lis_TagerData.Add(tagerData);
        SelectTager(tagerData.TagerIndex);
        return piece;
    }
    void OnClickTipsArc()
    {
        InstantiateTipsArc();
    }
    EditTipsArc InstantiateTipsArc()
    {
        GameObject objDump = Common.InstantiateDump("UI/Prefab/Edit/Edit_TipsArc", EditParent.gameObject);
        RectTransform tager = Instantiate(TagerModel, ObjContent.transform);
        tager.gameObject.SetActive(true);
        EditTipsArc piece = objDump.gameObject.GetComponent<EditTipsArc>();
        int index = GetTagerIndex();
        TagerData tagerData = new TagerData(index, tager, piece);
        piece.EveneBtnSelect = delegate () { SelectTager(tagerData.TagerIndex); };
        tager.GetComponent<Button>().onClick.AddListener(delegate { SelectTager(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("DestroyLine").onClick.AddListener(delegate { DestroyLine(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("Copy").onClick.AddListener(delegate { CopyThisObject(tagerData.TagerIndex); });
        Lis_TagerData.Add(tagerData);
        SelectTager(tagerData.TagerIndex);
        return piece;
    }
    void OnClickPrefab()
    {
        InstantiatePrefab();
    }
    EditPrefab InstantiatePrefab()
    {
        GameObject objDump = Common.InstantiateDump("UI/Prefab/Edit/Edit_Prefab", EditParent.gameObject);
        RectTransform tager = Instantiate(TagerModel, ObjContent.transform);
        tager.gameObject.SetActive(true);
        EditPrefab piece = objDump.gameObject.GetComponent<EditPrefab>();
        int index = GetTagerIndex();
        TagerData tagerData = new TagerData(index, tager, piece);
        piece.EveneBtnSelect = delegate () { SelectTager(tagerData.TagerIndex); };
        tager.GetComponent<Button>().onClick.AddListener(delegate { SelectTager(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("DestroyLine").onClick.AddListener(delegate { DestroyLine(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("Copy").onClick.AddListener(delegate { CopyThisObject(tagerData.TagerIndex); });
        Lis_TagerData.Add(tagerData);
        SelectTager(tagerData.TagerIndex);
        return piece;
    }
    void OnClickTipsText()
    {
        InstantiateTipsText();
    }
    EditTipsText InstantiateTipsText()
    {
        GameObject objDump = Common.InstantiateDump("UI/Prefab/Edit/Edit_TipsText", EditParent.gameObject);
        RectTransform tager = Instantiate(TagerModel, ObjContent.transform);
        tager.gameObject.SetActive(true);
        EditTipsText piece = objDump.gameObject.GetComponent<EditTipsText>();
        int index = GetTagerIndex();
        TagerData tagerData = new TagerData(index, tager, piece);
        piece.EveneBtnSelect = delegate () { SelectTager(tagerData.TagerIndex); };
        tager.GetComponent<Button>().onClick.AddListener(delegate { SelectTager(tagerData.TagerIndex); });
        // Like the Spine piece, the text tip has both DestroySelf and DestroyLine wired to the
        // same removal.
        objDump.gameObject.FindComponent<Button>("DestroySelf").onClick.AddListener(delegate { DestroyLine(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("DestroyLine").onClick.AddListener(delegate { DestroyLine(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("Copy").onClick.AddListener(delegate { CopyThisObject(tagerData.TagerIndex); });
        Lis_TagerData.Add(tagerData);
        SelectTager(tagerData.TagerIndex);
        return piece;
    }
    void OnClickTipsPen()
    {
        InstantiateTipsPen();
    }
    EditTipsPen InstantiateTipsPen()
    {
        GameObject objDump = Common.InstantiateDump("UI/Prefab/Edit/Edit_TipsPen", EditParent.gameObject);
        RectTransform tager = Instantiate(TagerModel, ObjContent.transform);
        tager.gameObject.SetActive(true);
        EditTipsPen piece = objDump.gameObject.GetComponent<EditTipsPen>();
        int index = GetTagerIndex();
        TagerData tagerData = new TagerData(index, tager, piece);
        piece.EveneBtnSelect = delegate () { SelectTager(tagerData.TagerIndex); };
        tager.GetComponent<Button>().onClick.AddListener(delegate { SelectTager(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("DestroySelf").onClick.AddListener(delegate { DestroyLine(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("DestroyLine").onClick.AddListener(delegate { DestroyLine(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("Copy").onClick.AddListener(delegate { CopyThisObject(tagerData.TagerIndex); });
        Lis_TagerData.Add(tagerData);
        SelectTager(tagerData.TagerIndex);
        return piece;
    }
    void OnClickPortal()
    {
        InstantiatePortal();
    }
    EditPortal InstantiatePortal()
    {
        GameObject objDump = Common.InstantiateDump("UI/Prefab/Edit/Edit_Portal", EditParent.gameObject);
        RectTransform tager = Instantiate(TagerModel, ObjContent.transform);
        tager.gameObject.SetActive(true);
        EditPortal piece = objDump.gameObject.GetComponent<EditPortal>();
        int index = GetTagerIndex();
        TagerData tagerData = new TagerData(index, tager, piece);
        piece.EveneBtnSelect = delegate () { SelectTager(tagerData.TagerIndex); };
        tager.GetComponent<Button>().onClick.AddListener(delegate { SelectTager(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("DestroyLine").onClick.AddListener(delegate { DestroyLine(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("Copy").onClick.AddListener(delegate { CopyThisObject(tagerData.TagerIndex); });
        Lis_TagerData.Add(tagerData);
        SelectTager(tagerData.TagerIndex);
        return piece;
    }
    void OnClickAirFan()
    {
        InstantiateAirFan();
    }
    EditAirFan InstantiateAirFan()
    {
        GameObject objDump = Common.InstantiateDump("UI/Prefab/Edit/Edit_AirFan", EditParent.gameObject);
        RectTransform tager = Instantiate(TagerModel, ObjContent.transform);
        tager.gameObject.SetActive(true);
        EditAirFan piece = objDump.gameObject.GetComponent<EditAirFan>();
        int index = GetTagerIndex();
        TagerData tagerData = new TagerData(index, tager, piece);
        piece.EveneBtnSelect = delegate () { SelectTager(tagerData.TagerIndex); };
        tager.GetComponent<Button>().onClick.AddListener(delegate { SelectTager(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("DestroyLine").onClick.AddListener(delegate { DestroyLine(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("Copy").onClick.AddListener(delegate { CopyThisObject(tagerData.TagerIndex); });
        Lis_TagerData.Add(tagerData);
        SelectTager(tagerData.TagerIndex);
        return piece;
    }
    void OnClickRocket()
    {
        InstantiateRocket();
    }
    EditRocket InstantiateRocket()
    {
        GameObject objDump = Common.InstantiateDump("UI/Prefab/Edit/Edit_Rocket", EditParent.gameObject);
        RectTransform tager = Instantiate(TagerModel, ObjContent.transform);
        tager.gameObject.SetActive(true);
        EditRocket piece = objDump.gameObject.GetComponent<EditRocket>();
        int index = GetTagerIndex();
        TagerData tagerData = new TagerData(index, tager, piece);
        piece.EveneBtnSelect = delegate () { SelectTager(tagerData.TagerIndex); };
        tager.GetComponent<Button>().onClick.AddListener(delegate { SelectTager(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("DestroyLine").onClick.AddListener(delegate { DestroyLine(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("Copy").onClick.AddListener(delegate { CopyThisObject(tagerData.TagerIndex); });
        Lis_TagerData.Add(tagerData);
        SelectTager(tagerData.TagerIndex);
        return piece;
    }
    void OnClickConveyor()
    {
        InstantiateConveyor();
    }
    EditConveyor InstantiateConveyor()
    {
        GameObject objDump = Common.InstantiateDump("UI/Prefab/Edit/Edit_Conveyor", EditParent.gameObject);
        RectTransform tager = Instantiate(TagerModel, ObjContent.transform);
        tager.gameObject.SetActive(true);
        EditConveyor piece = objDump.gameObject.GetComponent<EditConveyor>();
        int index = GetTagerIndex();
        TagerData tagerData = new TagerData(index, tager, piece);
        piece.EveneBtnSelect = delegate () { SelectTager(tagerData.TagerIndex); };
        tager.GetComponent<Button>().onClick.AddListener(delegate { SelectTager(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("DestroyLine").onClick.AddListener(delegate { DestroyLine(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("Copy").onClick.AddListener(delegate { CopyThisObject(tagerData.TagerIndex); });
        Lis_TagerData.Add(tagerData);
        SelectTager(tagerData.TagerIndex);
        return piece;
    }
    void OnClickMountPoint()
    {
        InstantiateMountPoint();
    }
    EditMountPoint InstantiateMountPoint()
    {
        GameObject objDump = Common.InstantiateDump("UI/Prefab/Edit/Edit_MountPoint", EditParent.gameObject);
        RectTransform tager = Instantiate(TagerModel, ObjContent.transform);
        tager.gameObject.SetActive(true);
        EditMountPoint piece = objDump.gameObject.GetComponent<EditMountPoint>();
        int index = GetTagerIndex();
        TagerData tagerData = new TagerData(index, tager, piece);
        piece.EveneBtnSelect = delegate () { SelectTager(tagerData.TagerIndex); };
        tager.GetComponent<Button>().onClick.AddListener(delegate { SelectTager(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("DestroyLine").onClick.AddListener(delegate { DestroyLine(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("Copy").onClick.AddListener(delegate { CopyThisObject(tagerData.TagerIndex); });
        Lis_TagerData.Add(tagerData);
        SelectTager(tagerData.TagerIndex);
        return piece;
    }
    void OnClickAntigravity()
    {
        InstantiateAntigravity();
    }
    EditAntigravity InstantiateAntigravity()
    {
        GameObject objDump = Common.InstantiateDump("UI/Prefab/Edit/Edit_Antigravity", EditParent.gameObject);
        // Moving the piece to the first child of EditParent makes uGUI draw it before, and
        // therefore behind, every piece already under that parent.
        objDump.GetComponent<RectTransform>().SetAsFirstSibling();
        RectTransform tager = Instantiate(TagerModel, ObjContent.transform);
        tager.gameObject.SetActive(true);
        EditAntigravity piece = objDump.gameObject.GetComponent<EditAntigravity>();
        int index = GetTagerIndex();
        TagerData tagerData = new TagerData(index, tager, piece);
        piece.EveneBtnSelect = delegate () { SelectTager(tagerData.TagerIndex); };
        tager.GetComponent<Button>().onClick.AddListener(delegate { SelectTager(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("DestroyLine").onClick.AddListener(delegate { DestroyLine(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("Copy").onClick.AddListener(delegate { CopyThisObject(tagerData.TagerIndex); });
        Lis_TagerData.Add(tagerData);
        SelectTager(tagerData.TagerIndex);
        return piece;
    }
    void OnClickRubber()
    {
        InstantiateRubber();
    }
    EditRubber InstantiateRubber()
    {
        GameObject objDump = Common.InstantiateDump("UI/Prefab/Edit/Edit_Rubber", EditParent.gameObject);
        objDump.GetComponent<RectTransform>().SetAsFirstSibling();
        RectTransform tager = Instantiate(TagerModel, ObjContent.transform);
        tager.gameObject.SetActive(true);
        EditRubber piece = objDump.gameObject.GetComponent<EditRubber>();
        int index = GetTagerIndex();
        TagerData tagerData = new TagerData(index, tager, piece);
        piece.EveneBtnSelect = delegate () { SelectTager(tagerData.TagerIndex); };
        tager.GetComponent<Button>().onClick.AddListener(delegate { SelectTager(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("DestroyLine").onClick.AddListener(delegate { DestroyLine(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("Copy").onClick.AddListener(delegate { CopyThisObject(tagerData.TagerIndex); });
        Lis_TagerData.Add(tagerData);
        SelectTager(tagerData.TagerIndex);
        return piece;
    }
    /// <summary>
    /// Unlike most creators, the component is added at run time with AddComponent instead of being
    /// read from the prefab. No delete or copy buttons are wired, and DestroyLine and
    /// CopyThisObject have no FallCoin case either, so the piece offers no delete or copy action.
    /// </summary>
    EditFallCoin InstantiateFallCoin()
    {
        GameObject objDump = Common.InstantiateDump("UI/Prefab/Edit/Edit_FallCoin", EditParent.gameObject);
        objDump.GetComponent<RectTransform>().SetAsFirstSibling();
        RectTransform tager = Instantiate(TagerModel, ObjContent.transform);
        tager.gameObject.SetActive(true);
        EditFallCoin piece = objDump.gameObject.AddComponent<EditFallCoin>();
        int index = GetTagerIndex();
        TagerData tagerData = new TagerData(index, tager, piece);
        piece.EveneBtnSelect = delegate () { SelectTager(tagerData.TagerIndex); };
        tager.GetComponent<Button>().onClick.AddListener(delegate { SelectTager(tagerData.TagerIndex); });
        Lis_TagerData.Add(tagerData);
        SelectTager(tagerData.TagerIndex);
        return piece;
    }
    /// <summary>
    /// Built like the FallCoin: the component is added at run time, the piece goes to the back of
    /// EditParent, and no delete or copy buttons are wired.
    /// </summary>
    EditPig InstantiatePig()
    {
        GameObject objDump = Common.InstantiateDump("UI/Prefab/Edit/Edit_Pig", EditParent.gameObject);
        objDump.GetComponent<RectTransform>().SetAsFirstSibling();
        RectTransform tager = Instantiate(TagerModel, ObjContent.transform);
        tager.gameObject.SetActive(true);
        EditPig piece = objDump.gameObject.AddComponent<EditPig>();
        int index = GetTagerIndex();
        TagerData tagerData = new TagerData(index, tager, piece);
        piece.EveneBtnSelect = delegate () { SelectTager(tagerData.TagerIndex); };
        tager.GetComponent<Button>().onClick.AddListener(delegate { SelectTager(tagerData.TagerIndex); });
        Lis_TagerData.Add(tagerData);
        SelectTager(tagerData.TagerIndex);
        return piece;
    }
    /// <summary>
    /// name is both the suffix of the prefab path and the value stored in Sname; for example
    /// "Edit_Fix03" loads UI/Prefab/Edit/Edit_Fix03. Because EditFix is added at run time, Sname is
    /// assigned right after AddComponent and before the entry is registered or selected.
    /// </summary>
    EditFix InstantiateFix(string name)
    {
        GameObject objDump = Common.InstantiateDump("UI/Prefab/Edit/" + name, EditParent.gameObject);
        objDump.GetComponent<RectTransform>().SetAsFirstSibling();
        RectTransform tager = Instantiate(TagerModel, ObjContent.transform);
        tager.gameObject.SetActive(true);
        EditFix piece = objDump.gameObject.AddComponent<EditFix>();
        piece.Sname = name;
        int index = GetTagerIndex();
        TagerData tagerData = new TagerData(index, tager, piece);
        piece.EveneBtnSelect = delegate () { SelectTager(tagerData.TagerIndex); };
        tager.GetComponent<Button>().onClick.AddListener(delegate { SelectTager(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("DestroyLine").onClick.AddListener(delegate { DestroyLine(tagerData.TagerIndex); });
        objDump.gameObject.FindComponent<Button>("Copy").onClick.AddListener(delegate { CopyThisObject(tagerData.TagerIndex); });
        Lis_TagerData.Add(tagerData);
        SelectTager(tagerData.TagerIndex);
        return piece;
    }
    /// <summary>
    /// Returns the largest index below Count that no entry uses, or Count when 0 to Count-1 are all
    /// taken. Examples: indices {0,1,3,4} give Count 4, only 2 is free, result 2; {1,3,4,5} leave 0
    /// and 2 free, and the later match overwrites, so the result is 2; {0,1,2} give 3; an empty
    /// list gives 0.
    /// </summary>
    private int GetTagerIndex()
    {
        int result = -1;
        for (int i = 0; i < Lis_TagerData.Count; i++)
        {
            // Exists scans the whole list for each i, so the search costs about Count squared
            // comparisons.
            if (!Lis_TagerData.Exists(tdata => tdata.TagerIndex == i))
            {
                result = i;
            }
        }
        // Reaching -1 means 0 to Count-1 are all used by Count distinct indices, so Count itself
        // is free.
        if (result == -1)
        {
            result = Lis_TagerData.Count;
        }
        return result;
    }
    #endregion

    #region 处理物体选中
    /// <summary>
    /// Turns the select mark on for the entry whose TagerIndex equals index and off for every other
    /// entry. The value -999 means "no selection" and clears them all. An index that matches
    /// nothing also clears them all, through the else branch.
    /// </summary>
    public void SelectTager(int index)
    {
        if (index == -999)
        {
            for (int i = 0; i < Lis_TagerData.Count; i++)
            {
                SetEditShowHide(Lis_TagerData[i], false);
            }
        }
        else
        {
            for (int i = 0; i < Lis_TagerData.Count; i++)
            {
                // With unique indices, at most one entry matches, so at most one piece stays
                // selected.
                SetEditShowHide(Lis_TagerData[i], Lis_TagerData[i].TagerIndex == index);
            }
        }
    }

    /// <summary>
    /// 复制物体
    /// </summary>
    public void CopyThisObject(int index)
    {
        // Serializes the matching entry with its own ToJson and feeds it to the same dispatcher
        // used for loading. The copy is therefore a new entry with a fresh index and the same
        // saved values, appended to the end of the list and selected by its creator.
        for (int i = 0; i < Lis_TagerData.Count; i++)
        {
            if (Lis_TagerData[i].TagerIndex == index)
            {
                string json = string.Empty;
                // Pig and FallCoin have no case here; their creators wire no Copy button.
                switch (Lis_TagerData[i].eTagerType)
                {
                    case TagerType.Fix: json = Lis_TagerData[i].sFix.ToJson(); break;
                    case TagerType.Rubber: json = Lis_TagerData[i].sEditRubber.ToJson(); break;
                    case TagerType.Antigravity: json = Lis_TagerData[i].sEditAntigravity.ToJson(); break;
                    case TagerType.MountPoint: json = Lis_TagerData[i].sEditMountPoint.ToJson(); break;
                    case TagerType.Conveyor: json = Lis_TagerData[i].sEditConveyor.ToJson(); break;
                    case TagerType.Rocket: json = Lis_TagerData[i].sEditRocket.ToJson(); break;
                    case TagerType.AirFan: json = Lis_TagerData[i].sEditAirFan.ToJson(); break;
                    case TagerType.Portal: json = Lis_TagerData[i].sEditPortal.ToJson(); break;
                    case TagerType.Prefab: json = Lis_TagerData[i].sEditPrefab.ToJson(); break;
                    case TagerType.Spine: json = Lis_TagerData[i].sEditSpine.ToJson(); break;
                    case TagerType.TipsPen: json = Lis_TagerData[i].sEditTipsPen.ToJson(); break;
                    case TagerType.TipsText: json = Lis_TagerData[i].sEditTipsText.ToJson(); break;
                    case TagerType.TipsArc: json = Lis_TagerData[i].sEditTipsArc.ToJson(); break;
                    case TagerType.Tips: json = Lis_TagerData[i].sEditTips.ToJson(); break;
                    case TagerType.NoDraw: json = Lis_TagerData[i].sEditNoDraw.ToJson(); break;
                    case TagerType.Image: json = Lis_TagerData[i].sEditImage.ToJson(); break;
                    case TagerType.Line: json = Lis_TagerData[i].sEditDrawLine.ToJson(); break;
                    case TagerType.Trajectory: json = Lis_TagerData[i].sEditTrajectory.ToJson(); break;
                    case TagerType.SolidObj: json = Lis_TagerData[i].sEditSolidObj.ToJson(); break;
                    default: break;
                }
                // ToJson returns bare name/value pairs, and the braces turn them into one JSON
                // object whose "name" picks the creator in CreatePrefabForJson.
                json = "{" + json + "}";
                CreatePrefabForJson(json);
                // Stops after the first match; the new copy was appended to the list, and the loop
                // does not go on to visit it.
                break;
            }
        }
    }

    /// <summary>
    /// 删除画线
    /// </summary>
    public void DestroyLine(int index)
    {
        // Removes the piece, its list row and its entry for the given index; an index that matches
        // nothing changes nothing.
        for (int i = 0; i < Lis_TagerData.Count; i++)
        {
            if (Lis_TagerData[i].TagerIndex == index)
            {
                switch (Lis_TagerData[i].eTagerType)
                {
                    case TagerType.Fix: Destroy(Lis_TagerData[i].sFix.gameObject); break;
                    case TagerType.Rubber: Destroy(Lis_TagerData[i].sEditRubber.gameObject); break;
                    case TagerType.Antigravity: Destroy(Lis_TagerData[i].sEditAntigravity.gameObject); break;
                    case TagerType.MountPoint: Destroy(Lis_TagerData[i].sEditMountPoint.gameObject); break;
                    case TagerType.Conveyor: Destroy(Lis_TagerData[i].sEditConveyor.gameObject); break;
                    case TagerType.Rocket: Destroy(Lis_TagerData[i].sEditRocket.gameObject); break;
                    case TagerType.AirFan: Destroy(Lis_TagerData[i].sEditAirFan.gameObject); break;
                    case TagerType.Portal: Destroy(Lis_TagerData[i].sEditPortal.gameObject); break;
                    case TagerType.Prefab: Destroy(Lis_TagerData[i].sEditPrefab.gameObject); break;
                    case TagerType.Spine: Destroy(Lis_TagerData[i].sEditSpine.gameObject); break;
                    case TagerType.TipsPen: Destroy(Lis_TagerData[i].sEditTipsPen.gameObject); break;
                    case TagerType.TipsText: Destroy(Lis_TagerData[i].sEditTipsText.gameObject); break;
                    case TagerType.TipsArc: Destroy(Lis_TagerData[i].sEditTipsArc.gameObject); break;
                    case TagerType.Tips: Destroy(Lis_TagerData[i].sEditTips.gameObject); break;
                    case TagerType.NoDraw: Destroy(Lis_TagerData[i].sEditNoDraw.gameObject); break;
                    case TagerType.Image: Destroy(Lis_TagerData[i].sEditImage.gameObject); break;
                    case TagerType.Line: Destroy(Lis_TagerData[i].sEditDrawLine.gameObject); break;
                    case TagerType.Trajectory: Destroy(Lis_TagerData[i].sEditTrajectory.gameObject); break;
                    case TagerType.SolidObj: Destroy(Lis_TagerData[i].sEditSolidObj.gameObject); break;
                    default: break;
                }
                // The row is destroyed for every type, including types without a case above, whose
                // piece object stays in the scene.
                Destroy(Lis_TagerData[i].TagerObj.gameObject);
                // The freed index becomes available again through GetTagerIndex.
                Lis_TagerData.RemoveAt(i);
                // Leaving right after RemoveAt keeps i from being used on the shifted list.
                break;
            }
        }
    }

    /// <summary>
    /// Pushes the selection state into the piece's IsSelect and shows or hides the row's Select
    /// mark.
    /// </summary>
    void SetEditShowHide(TagerData data, bool isShow)
    {
        switch (data.eTagerType)
        {
            case TagerType.Fix: data.sFix.IsSelect = isShow; break;
            case TagerType.Pig: data.sEditPig.IsSelect = isShow; break;
            case TagerType.FallCoin: data.sEditFallCoin.IsSelect = isShow; break;
            case TagerType.Rubber: data.sEditRubber.IsSelect = isShow; break;
            case TagerType.Antigravity: data.sEditAntigravity.IsSelect = isShow; break;
            case TagerType.MountPoint: data.sEditMountPoint.IsSelect = isShow; break;
            case TagerType.Conveyor: data.sEditConveyor.IsSelect = isShow; break;
            case TagerType.Rocket: data.sEditRocket.IsSelect = isShow; break;
            case TagerType.AirFan: data.sEditAirFan.IsSelect = isShow; break;
            case TagerType.Portal: data.sEditPortal.IsSelect = isShow; break;
            case TagerType.Prefab: data.sEditPrefab.IsSelect = isShow; break;
            case TagerType.Spine: data.sEditSpine.IsSelect = isShow; break;
            case TagerType.TipsPen: data.sEditTipsPen.IsSelect = isShow; break;
            case TagerType.TipsText: data.sEditTipsText.IsSelect = isShow; break;
            case TagerType.TipsArc: data.sEditTipsArc.IsSelect = isShow; break;
            case TagerType.Tips: data.sEditTips.IsSelect = isShow; break;
            case TagerType.NoDraw: data.sEditNoDraw.IsSelect = isShow; break;
            case TagerType.Image: data.sEditImage.IsSelect = isShow; break;
            case TagerType.Line: data.sEditDrawLine.IsSelect = isShow; break;
            case TagerType.Trajectory: data.sEditTrajectory.IsSelect = isShow; break;
            case TagerType.SolidObj: data.sEditSolidObj.IsSelect = isShow; break;
            default: break;
        }
        // The mark is switched for every entry, including a type without a case in the switch.
        data.Rect_Select.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Written as "guide" by GuideToJson and restored from the Edit_Guide record; it always matches
    /// the active state of tager_guide.
    /// </summary>
    bool IsGuide = false;
    void OnClickGuide()
    {
        IsGuide = !IsGuide;
        this.gameObject.FindComponent<RectTransform>("tager_guide").gameObject.SetActive(IsGuide);
    }

    /// <summary>
    /// Switches between the solid and other lists; the mask image is shown on the tab that is not
    /// active. Any other name does nothing.
    /// </summary>
    void OnClickChangeList(string str_name)
    {
        switch (str_name)
        {
            case "btn_solid":
                this.gameObject.FindComponent<Image>("sp_solid_mask").gameObject.SetActive(false);
                this.gameObject.FindComponent<Image>("sp_other_mask").gameObject.SetActive(true);
                this.gameObject.FindComponent<RectTransform>("SolidScroll").gameObject.SetActive(true);
                this.gameObject.FindComponent<RectTransform>("OtherScroll").gameObject.SetActive(false);
                break;
            case "btn_other":
                this.gameObject.FindComponent<Image>("sp_solid_mask").gameObject.SetActive(true);
                this.gameObject.FindComponent<Image>("sp_other_mask").gameObject.SetActive(false);
                this.gameObject.FindComponent<RectTransform>("SolidScroll").gameObject.SetActive(false);
                this.gameObject.FindComponent<RectTransform>("OtherScroll").gameObject.SetActive(true);
                break;
            default: break;
        }
    }
    #endregion

    #region 预览
    void OnClickPreview()
    {
        OpenPreview(false);
    }
    /// <summary>
    /// Serializes the level before hiding the editor, so the preview receives the current state.
    /// The Adaptive state is stored in isOpenAdaptive for OnEndPreview, and isSave tells the
    /// preview panel whether it was opened by a save.
    /// </summary>
    void OpenPreview(bool isSave)
    {
        string _json = GetJson();
        this.gameObject.SetActive(false);
        // Saved before hiding, so OnEndPreview can restore exactly the state the user had.
        isOpenAdaptive = Adaptive.activeSelf;
        if (isOpenAdaptive)
        {
            Adaptive.SetActive(false);
        }
        // The panel is created under the object named Canvas; the callback fills in its end
        // callback, JSON and IsSave flag.
        sEditPreview = PanelManager.Create<EditPreview>("UI/Prefab/Edit/Edit_Preview", GameObject.Find("Canvas"),
            delegate (EditPreview panel)
            {
                panel.EventEndPreviwe = OnEndPreview;
                panel.json = _json;
                panel.IsSave = isSave;
            });
    }
    /// <summary>
    /// Set by OpenPreview and cleared by OnEndPreview after the panel is destroyed.
    /// </summary>
    EditPreview sEditPreview;
    bool isOpenAdaptive;
    /// <summary>
    /// Undoes OpenPreview. It shows Adaptive again only if it was visible before, shows the editor
    /// and destroys the preview panel. It expects sEditPreview to have been set by
    /// PanelManager.Create.
    /// </summary>
    void OnEndPreview()
    {
        if (isOpenAdaptive)
        {
            Adaptive.SetActive(true);
            isOpenAdaptive = false;
        }
        this.gameObject.SetActive(true);
        Destroy(sEditPreview.gameObject);
        sEditPreview = null;
    }
    #endregion

    #region 缩略图
    /// <summary>
    /// Writes a 512 by 512 capture as a PNG to MapBrief/level_&lt;key&gt;.png, e.g. key 5 gives
    /// level_5.png, after removing any file already there. It returns the texture so that Thumbnail
    /// can destroy it once it has been encoded.
    /// </summary>
    Texture2D Snapshoot()
    {
        string path = MapBrief + "/level_" + mMapTemplate.key + ".png";
        if (File.Exists(path))
        {
            File.Delete(path);
        }
        Texture2D t2d = Common.Snapshoot(512, 512, 0, 0);
        File.WriteAllBytes(path, t2d.EncodeToPNG());
        return t2d;
    }
    #endregion

    /// <summary>
    /// Only shows the confirmation; nothing closes until SaveAgain or Close is pressed.
    /// </summary>
    void OnClickClose()
    {
        CloseTips.gameObject.SetActive(true);
    }
    /// <summary>
    /// Hides the confirmation, adds OnClickCloseAgain to OnClickSaveOver and starts the save, so
    /// the editor closes only after Thumbnail finishes. Nothing here removes the subscription, so
    /// each call adds another one.
    /// </summary>
    void OnClickSaveAgain()
    {
        CloseTips.gameObject.SetActive(false);
        OnClickSaveOver += OnClickCloseAgain;
        OnClickSave();
    }
    void OnClickCloseAgain()
    {
        // With no listener, nothing happens and Adaptive keeps its state.
        if (Event_CloseMapEditor != null)
        {
            Adaptive.SetActive(false);
            Event_CloseMapEditor();
        }
    }

    /// <summary>
    /// Its state is also changed by the preview and by closing, as noted on the Adaptive field.
    /// </summary>
    void OnClickAdaptive()
    {
        Adaptive.SetActive(!Adaptive.activeSelf);
    }

    void OnClickNoSelect()
    {
        // -999 is the value SelectTager treats as no selection.
        SelectTager(-999);
    }

    /// <summary>
    /// Starts the timed save chain: the preview opens now, SaveSnapshoot runs through Invoke at
    /// least 0.5 s later, and Thumbnail at least 0.1 s after that. Invoke takes method names as
    /// strings, so renaming SaveSnapshoot or Thumbnail breaks the chain without a compile error.
    /// </summary>
    void OnClickSave()
    {
        OpenPreview(true);
        Invoke("SaveSnapshoot", 0.5f);
    }
    void SaveSnapshoot()
    {
        // The 1024 by 1024 capture from Camera.main is taken while the preview opened by
        // OnClickSave is on screen.
        Texture2D t2d = Common.Snapshoot(Camera.main, 1024, 1024);
        // The JSON is written under "level_" + key, the same name SuperOnStart loads from.
        ResourceManager.CreateFile(MapConfig, "level_" + mMapTemplate.key, GetJson());
        // Closes the preview and shows the editor again, then hides the edit area and shows the
        // capture in mSnapshoot until Thumbnail.
        OnEndPreview();
        mEdit.gameObject.SetActive(false);
        mSnapshoot.gameObject.SetActive(true);
        mSnapshoot.texture = t2d;
        Invoke("Thumbnail", 0.1f);
    }
    /// <summary>
    /// Writes the PNG, restores the edit area, and runs OnClickSaveOver last, so any close handler
    /// runs only after both files have been written.
    /// </summary>
    void Thumbnail()
    {
        // Only the PNG file is kept, so the 512 texture returned by Snapshoot is destroyed as soon
        // as it is written.
        Destroy(Snapshoot());
        mEdit.gameObject.SetActive(true);
        mSnapshoot.gameObject.SetActive(false);
        // The capture is released once it is no longer shown.
        Destroy(mSnapshoot.texture);
        if (OnClickSaveOver != null)
        {
            OnClickSaveOver();
        }
    }

    #region 解析和生成Json

    /// <summary>
    /// 载入json文件
    /// </summary>
    public bool LoadJson(string json)
    {
        // Expects an object whose "root" member is an array, the shape GetJson writes, and returns
        // false without changes on empty or null text. Elements are recreated in file order, so on
        // an empty editor the pieces get indices 0, 1, 2 and so on, and the last piece created
        // ends selected.
        if (json != string.Empty && json != null)
        {
            JsonData JsonData_Objs = JsonMapper.ToObject(json)["root"];
            foreach (JsonData item in JsonData_Objs)
            {
                CreatePrefabForJson(item);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Used by CopyThisObject, whose input is a single object rather than the root wrapper.
    /// </summary>
    private void CreatePrefabForJson(string json)
    {
        JsonData JsonData_Objs = JsonMapper.ToObject(json);
        CreatePrefabForJson(JsonData_Objs);
    }
    private void CreatePrefabForJson(JsonData node)
    {
        // Dispatches on "name"; each case both creates a piece and loads its values, and unknown
        // names are ignored. A kind added to GetJson's output needs a matching case here, or its
        // pieces vanish on reload.
        switch (node["name"].ToString())
        {
            case "Edit_Guide":
                int bGuide = 0;
                // The guide flag is saved as the string "1" or "0"; "1" turns the guide on, while
                // any other number or text that cannot be parsed turns it off.
                if (int.TryParse(node["guide"].ToString(), out bGuide))
                {
                    IsGuide = bGuide == 1;
                    this.gameObject.FindComponent<RectTransform>("tager_guide").gameObject.SetActive(bGuide == 1);
                }
                else
                {
                    IsGuide = false;
                    this.gameObject.FindComponent<RectTransform>("tager_guide").gameObject.SetActive(false);
                }
                break;
            case "Edit_Fix01": InstantiateFix("Edit_Fix01").LoadJson(node); break;
            case "Edit_Fix02": InstantiateFix("Edit_Fix02").LoadJson(node); break;
            case "Edit_Fix03": InstantiateFix("Edit_Fix03").LoadJson(node); break;
            case "Edit_Fix04": InstantiateFix("Edit_Fix04").LoadJson(node); break;
            case "Edit_Fix05": InstantiateFix("Edit_Fix05").LoadJson(node); break;
            case "Edit_Fix06": InstantiateFix("Edit_Fix06").LoadJson(node); break;
            case "Edit_Fix07": InstantiateFix("Edit_Fix07").LoadJson(node); break;
            case "Edit_Fix08": InstantiateFix("Edit_Fix08").LoadJson(node); break;
            case "Edit_Fix09": InstantiateFix("Edit_Fix09").LoadJson(node); break;
            case "Edit_Fix10": InstantiateFix("Edit_Fix10").LoadJson(node); break;
            case "Edit_Fix11": InstantiateFix("Edit_Fix11").LoadJson(node); break;
            case "Edit_Fix12": InstantiateFix("Edit_Fix12").LoadJson(node); break;
            case "Edit_Fix13": InstantiateFix("Edit_Fix13").LoadJson(node); break;
            case "Edit_Fix14": InstantiateFix("Edit_Fix14").LoadJson(node); break;
            case "Edit_Fix15": InstantiateFix("Edit_Fix15").LoadJson(node); break;
            case "Edit_Fix16": InstantiateFix("Edit_Fix16").LoadJson(node); break;
            case "Edit_Fix17": InstantiateFix("Edit_Fix17").LoadJson(node); break;
            case "Edit_Fix18": InstantiateFix("Edit_Fix18").LoadJson(node); break;
            case "Edit_Fix19": InstantiateFix("Edit_Fix19").LoadJson(node); break;
            case "Edit_Fix20": InstantiateFix("Edit_Fix20").LoadJson(node); break;
            case "Edit_Fix21": InstantiateFix("Edit_Fix21").LoadJson(node); break;
            case "Edit_Pig": InstantiatePig().LoadJson(node); break;
            case "Edit_FallCoin": InstantiateFallCoin().LoadJson(node); break;
            case "Edit_Rubber": InstantiateRubber().LoadJson(node); break;
            case "Edit_Antigravity": InstantiateAntigravity().LoadJson(node); break;
            case "Edit_MountPoint": InstantiateMountPoint().LoadJson(node); break;
            case "Edit_Conveyor": InstantiateConveyor().LoadJson(node); break;
            case "Edit_Rocket": InstantiateRocket().LoadJson(node); break;
            case "Edit_AirFan": InstantiateAirFan().LoadJson(node); break;
            case "Edit_Portal": InstantiatePortal().LoadJson(node); break;
            case "Edit_Prefab": InstantiatePrefab().LoadJson(node); break;
            case "Edit_TipsPen": InstantiateTipsPen().LoadJson(node); break;
            case "Edit_TipsText": InstantiateTipsText().LoadJson(node); break;
            case "Edit_TipsArc": InstantiateTipsArc().LoadJson(node); break;
            case "Edit_Tips": InstantiateTips().LoadJson(node); break;
            case "Edit_NoDraw": InstantiateNoDraw().LoadJson(node); break;
            case "Edit_Spine": InstantiateSpine().LoadJson(node); break;
            // The length record creates no piece; it only restores sStar and slength.
            case "Edit_Length": LengthLoadJson(node); break;
            case "Edit_Image":
                InstantiateImage().LoadJson(node);
                break;
            case "Edit_Line":
                InstantiateLine().LoadJson(node);
                break;
            case "Edit_Trajectory":
                InstantiateTrajectory().LoadJson(node);
                break;
            case "Edit_SolidObj":
                // int.Parse throws on a missing or non-numeric "type". A number outside the three
                // shapes leaves solid null, so nothing is created.
                EditSolidObj.ObjType type = (EditSolidObj.ObjType)int.Parse(node["type"].ToString());
                EditSolidObj solid = null;
                switch (type)
                {
                    case EditSolidObj.ObjType.Circle: solid = InstantiateSolidCircle(); break;
                    case EditSolidObj.ObjType.Rectangle: solid = InstantiateSolidRectangle(); break;
                    case EditSolidObj.ObjType.Triangle: solid = InstantiateSolidTriangle(); break;
                }
                if (solid != null) { solid.LoadJson(node); }
                break;
            default: break;
        }
    }

    /// <summary>
    /// 引导数据
    /// </summary>
    public string GuideToJson()
    {
        // Returns bare pairs without braces, e.g. with the guide on:
        // "name":"Edit_Guide","guide":"1"; GetJson adds the braces.
        string json = "\"name\":\"Edit_Guide\",";
        json += "\"guide\":\"" + (IsGuide ? 1 : 0) + "\"";
        return json;
    }
    /// <summary>
    /// 长度测量数据
    /// </summary>
    public void LengthLoadJson(JsonData Json_LineData)
    {
        // Reads "three" as text, shows it in sStar and parses it; a value that fails to parse sets
        // slength to 0 while sStar still shows the text.
        string star = Json_LineData["three"].ToString();
        sStar.text = star;
        float.TryParse(star, out slength);
    }
    /// <summary>
    /// 长度测量数据
    /// </summary>
    public string LengthToJson()
    {
        // slength is written with float's default ToString, e.g. 2.5 gives "three":"2.5", and
        // LengthLoadJson reads it back.
        string json = "\"name\":\"Edit_Length\",";
        json += "\"three\":\"" + slength + "\"";
        return json;
    }

    /// <summary>
    /// 获得现有关卡的Json字符串
    /// </summary>
    public string GetJson()
    {
        // Builds the level by string concatenation. The guide and length records come first, then
        // every entry in list order, each wrapped in braces and followed by a comma; each ToJson
        // must therefore return bare pairs including a "name" that CreatePrefabForJson knows.
        string json_Line = string.Empty;
        json_Line += "{" + GuideToJson() + "},";
        json_Line += "{" + LengthToJson() + "},";
        for (int i = 0; i < Lis_TagerData.Count; i++)
        {
            switch (Lis_TagerData[i].eTagerType)
            {
                case TagerType.Fix: json_Line += "{" + Lis_TagerData[i].sFix.ToJson() + "},"; break;
                case TagerType.Pig: json_Line += "{" + Lis_TagerData[i].sEditPig.ToJson() + "},"; break;
                case TagerType.FallCoin: json_Line += "{" + Lis_TagerData[i].sEditFallCoin.ToJson() + "},"; break;
                case TagerType.Rubber: json_Line += "{" + Lis_TagerData[i].sEditRubber.ToJson() + "},"; break;
                case TagerType.Antigravity: json_Line += "{" + Lis_TagerData[i].sEditAntigravity.ToJson() + "},"; break;
                case TagerType.MountPoint: json_Line += "{" + Lis_TagerData[i].sEditMountPoint.ToJson() + "},"; break;
                case TagerType.Conveyor: json_Line += "{" + Lis_TagerData[i].sEditConveyor.ToJson() + "},"; break;
                case TagerType.Rocket: json_Line += "{" + Lis_TagerData[i].sEditRocket.ToJson() + "},"; break;
                case TagerType.AirFan: json_Line += "{" + Lis_TagerData[i].sEditAirFan.ToJson() + "},"; break;
                case TagerType.Portal: json_Line += "{" + Lis_TagerData[i].sEditPortal.ToJson() + "},"; break;
                case TagerType.Prefab: json_Line += "{" + Lis_TagerData[i].sEditPrefab.ToJson() + "},"; break;
                case TagerType.Spine: json_Line += "{" + Lis_TagerData[i].sEditSpine.ToJson() + "},"; break;
                case TagerType.TipsPen: json_Line += "{" + Lis_TagerData[i].sEditTipsPen.ToJson() + "},"; break;
                case TagerType.TipsText: json_Line += "{" + Lis_TagerData[i].sEditTipsText.ToJson() + "},"; break;
                case TagerType.TipsArc: json_Line += "{" + Lis_TagerData[i].sEditTipsArc.ToJson() + "},"; break;
                case TagerType.Tips: json_Line += "{" + Lis_TagerData[i].sEditTips.ToJson() + "},"; break;
                case TagerType.NoDraw: json_Line += "{" + Lis_TagerData[i].sEditNoDraw.ToJson() + "},"; break;
                case TagerType.Image: json_Line += "{" + Lis_TagerData[i].sEditImage.ToJson() + "},"; break;
                case TagerType.Line: json_Line += "{" + Lis_TagerData[i].sEditDrawLine.ToJson() + "},"; break;
                case TagerType.Trajectory: json_Line += "{" + Lis_TagerData[i].sEditTrajectory.ToJson() + "},"; break;
                case TagerType.SolidObj: json_Line += "{" + Lis_TagerData[i].sEditSolidObj.ToJson() + "},"; break;
                default: break;
            }
        }
        if (json_Line.Length == 0)
        {
            return json_Line;
        }
        if (json_Line[json_Line.Length - 1] == ',')
        {
            json_Line = json_Line.Remove(json_Line.Length - 1);//去掉最后一个','
        }
        // Wraps the records in the root array LoadJson expects; with the guide off, slength 0 and
        // no pieces the result is
        // {"root":[{"name":"Edit_Guide","guide":"0"},{"name":"Edit_Length","three":"0"}]}.
        json_Line = "{\"root\":[%content%]}".Replace("%content%", json_Line);
        // Logs the full level text on every call, which includes each preview and each save.
        Debug.Log(json_Line);
        return json_Line;
    }

    #endregion
}
