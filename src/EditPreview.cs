/*
 * Builds a playable preview of a level from a JSON string. On awake it finds its child containers,
 * creates a line-drawing panel and wires the end-preview button. On start it hides the editing UI
 * when IsSave is set, then creates one prefab per JSON node. Objects that need physics or an
 * effect register a callback in a shared list, and when the drawing panel reports a finished line
 * those callbacks run once and the list is released. Drawn lengths add up into an on-screen
 * counter, and coin totals from the falling-coin object reach the pig whether the pig was created
 * before or after the count arrived.
 */
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;

public class EditPreview : EffectWidget
{
    /// <summary>
    /// Raised by the end-preview button. It is checked for null on every click, so it may be
    /// assigned any time after awake, and leaving it null makes the button do nothing.
    /// </summary>
    public ED_Void EventEndPreviwe;
    /// <summary>
    /// Read only in SuperOnStart: when true, the end button, the length text and the whole tips
    /// layer are hidden. Changing it after start does not change their visibility.
    /// </summary>
    public bool IsSave = false;

    private Button Btn_EndPreview;
    private Text Tx_Length;
    /// <summary>
    /// Container for most created objects. Tip objects go under uEditTips and the Spine object
    /// under uEditSpine, so each group can be shown or hidden on its own.
    /// </summary>
    private RectTransform uEditParent;
    private RectTransform uEditTips;
    private RectTransform uEditSpine;

    private RectTransform P_DrawLine;
    /// <summary>
    /// Drawing panel created in SuperOnAwake. Its two events drive EventDrawLineOver and
    /// EventDrawIn.
    /// </summary>
    private DrawLineTool sDrawLineTool;
    /// <summary>
    /// Level data, expected as an object whose "root" key holds an array of nodes, each with a
    /// "name" field. Leaving it empty builds nothing; it must be set before SuperOnStart, the only
    /// place InitObject is called.
    /// </summary>
    public string json = string.Empty;

    /// <summary>
    /// Last coin count passed to SetTotalCoin, kept so that a pig created later can still receive
    /// it.
    /// </summary>
    private int TotalCoin = 0;

    /// <summary>
    /// Set by the Edit_Pig branch. If the data holds several pig nodes, each creation overwrites
    /// it, so only the last one receives coin updates.
    /// </summary>
    private ObjectPig pig;

    private ObjectBall sObjectBall = null;
    /// <summary>
    /// Set from the Edit_Spine branch. A later Spine node replaces the earlier reference.
    /// </summary>
    private ObjectSpine sObjectSpine = null;

    /// <summary>
    /// Deferred start actions, such as enabling rigidbodies or starting the coin effect, held until
    /// the player finishes a line. Entries run in the order their objects were created, which
    /// follows the node order in the JSON. The list is set to null after that single pass.
    /// </summary>
    private List<ED_Void> mLis_RigidbodyCallback = new List<ED_Void>();

    /// <summary>
    /// Running total of every drawn segment's length. It is never reset here, so it covers the
    /// whole preview session.
    /// </summary>
    private float DrawAllLength;
    #region system
    protected override void SuperOnAwake()
    {
        base.SuperOnAwake();

        // Children are looked up by name, so the prefab must contain objects named exactly
        // EditParent, EditTips, An_Spine, Btn_EndPreview and Tx_Length.
        uEditParent = WJUtils.FindComponent<RectTransform>(gameObject, "EditParent");
        uEditTips = WJUtils.FindComponent<RectTransform>(gameObject, "EditTips");
        uEditSpine = WJUtils.FindComponent<RectTransform>(gameObject, "An_Spine");
        Btn_EndPreview = WJUtils.FindComponent<Button>(gameObject, "Btn_EndPreview");
        Tx_Length = WJUtils.FindComponent<Text>(gameObject, "Tx_Length");

        P_DrawLine = WJUtils.FindComponent<RectTransform>(gameObject, "P_DrawLine");
        // The drawing panel is parented under P_DrawLine. Its events are assigned inside the init
        // callback, which links line completion and per-segment lengths back to this preview.
        sDrawLineTool = PanelManager.Create<DrawLineTool>("UI/Prefab/DrawLinePanel", P_DrawLine.gameObject, (DrawLineTool panel) =>
        {
            panel.EventDrawLineOver = EventDrawLineOver;
            panel.EventDrawIn = EventDrawIn;
        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);

        Btn_EndPreview.onClick.AddListener(delegate ()
        {
            if (EventEndPreviwe != null)
            {
                EventEndPreviwe();
            }
        });
    }

    protected override void SuperOnStart()
    {
        base.SuperOnStart();

        // In save mode the editing controls and tips are hidden before objects are built, so the
        // tip objects created in InitObject start out invisible with their parent.
        Btn_EndPreview.gameObject.SetActive(!IsSave);
        Tx_Length.gameObject.SetActive(!IsSave);
        uEditTips.gameObject.SetActive(!IsSave);
        // Runs after the visibility flags are applied; all level objects are created here.
        InitObject();
    }
    #endregion

    #region 读取Json
    /// <summary>
    /// 读取Json
    /// </summary>
    private void InitObject()
    {
        // An empty string skips parsing entirely, leaving the preview with only its static UI.
        if (json != string.Empty)
        {
            // Takes the array stored under "root". JsonMapper.ToObject throws on malformed text,
            // so a bad string stops the build before any object is created.
            JsonData root = JsonMapper.ToObject(json)["root"];

            // The loop variable is scoped to each iteration, so every init lambda below keeps its
            // own node rather than the last one.
            foreach (JsonData node in root)
            {
                // The node's "name" picks the prefab to load. Names that match no case fall to the
                // default branch and are skipped.
                string name = node["name"].ToString();

                switch (name)
                {
                    // Fix01 to Fix21 all create ObjectFix from numbered prefab paths. Only 10, 11,
                    // 12, 19, 20 and 21 add OpenRigidbody to the deferred list; the others get no
                    // start action.
                    case "Edit_Fix01":
                        PanelManager.Create<ObjectFix>("UI/Prefab/Object/Object_Fix01", uEditParent.gameObject, (ObjectFix panel) =>
                        {
                            // Each created object reads its own placement and settings from the
                            // node it receives.
                            panel.Json_LineData = node;
                        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);
                        break;
                    case "Edit_Fix02":
                        PanelManager.Create<ObjectFix>("UI/Prefab/Object/Object_Fix02", uEditParent.gameObject, (ObjectFix panel) =>
                        {
                            panel.Json_LineData = node;
                        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);
                        break;
                    case "Edit_Fix03":
                        PanelManager.Create<ObjectFix>("UI/Prefab/Object/Object_Fix03", uEditParent.gameObject, (ObjectFix panel) =>
                        {
                            panel.Json_LineData = node;
                        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);
                        break;
                    case "Edit_Fix04":
                        PanelManager.Create<ObjectFix>("UI/Prefab/Object/Object_Fix04", uEditParent.gameObject, (ObjectFix panel) =>
                        {
                            panel.Json_LineData = node;
                        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);
                        break;
                    case "Edit_Fix05":
                        PanelManager.Create<ObjectFix>("UI/Prefab/Object/Object_Fix05", uEditParent.gameObject, (ObjectFix panel) =>
                        {
                            panel.Json_LineData = node;
                        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);
                        break;
                    case "Edit_Fix06":
                        PanelManager.Create<ObjectFix>("UI/Prefab/Object/Object_Fix06", uEditParent.gameObject, (ObjectFix panel) =>
                        {
                            panel.Json_LineData = node;
                        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);
                        break;
                    case "Edit_Fix07":
                        PanelManager.Create<ObjectFix>("UI/Prefab/Object/Object_Fix07", uEditParent.gameObject, (ObjectFix panel) =>
                        {
                            panel.Json_LineData = node;
                        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);
                        break;
                    case "Edit_Fix08":
                        PanelManager.Create<ObjectFix>("UI/Prefab/Object/Object_Fix08", uEditParent.gameObject, (ObjectFix panel) =>
                        {
                            panel.Json_LineData = node;
                        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);
                        break;
                    case "Edit_Fix09":
                        PanelManager.Create<ObjectFix>("UI/Prefab/Object/Object_Fix09", uEditParent.gameObject, (ObjectFix panel) =>
                        {
                            panel.Json_LineData = node;
                        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);
                        break;
                    case "Edit_Fix10":
                        PanelManager.Create<ObjectFix>("UI/Prefab/Object/Object_Fix10", uEditParent.gameObject, (ObjectFix panel) =>
                        {
                            // OpenRigidbody is not called now; it runs from EventDrawLineOver once
                            // the player finishes drawing.
                            mLis_RigidbodyCallback.Add(panel.OpenRigidbody);
                            panel.Json_LineData = node;
                        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);
                        break;
                    case "Edit_Fix11":
                        PanelManager.Create<ObjectFix>("UI/Prefab/Object/Object_Fix11", uEditParent.gameObject, (ObjectFix panel) =>
                        {
                            mLis_RigidbodyCallback.Add(panel.OpenRigidbody);
                            panel.Json_LineData = node;
                        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);
                        break;
                    case "Edit_Fix12":
                        PanelManager.Create<ObjectFix>("UI/Prefab/Object/Object_Fix12", uEditParent.gameObject, (ObjectFix panel) =>
                        {
                            mLis_RigidbodyCallback.Add(panel.OpenRigidbody);
                            panel.Json_LineData = node;
                        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);
                        break;
                    case "Edit_Fix13":
                        PanelManager.Create<ObjectFix>("UI/Prefab/Object/Object_Fix13", uEditParent.gameObject, (ObjectFix panel) =>
                        {
                            panel.Json_LineData = node;
                        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);
                        break;
                    case "Edit_Fix14":
                        PanelManager.Create<ObjectFix>("UI/Prefab/Object/Object_Fix14", uEditParent.gameObject, (ObjectFix panel) =>
                        {
                            panel.Json_LineData = node;
                        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);
                        break;
                    case "Edit_Fix15":
                        PanelManager.Create<ObjectFix>("UI/Prefab/Object/Object_Fix15", uEditParent.gameObject, (ObjectFix panel) =>
                        {
                            panel.Json_LineData = node;
                        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);
                        break;
                    case "Edit_Fix16":
                        PanelManager.Create<ObjectFix>("UI/Prefab/Object/Object_Fix16", uEditParent.gameObject, (ObjectFix panel) =>
                        {
                            panel.Json_LineData = node;
                        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);
                        break;
                    case "Edit_Fix17":
                        PanelManager.Create<ObjectFix>("UI/Prefab/Object/Object_Fix17", uEditParent.gameObject, (ObjectFix panel) =>
                        {
                            panel.Json_LineData = node;
                        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);
                        break;
                    case "Edit_Fix18":
                        PanelManager.Create<ObjectFix>("UI/Prefab/Object/Object_Fix18", uEditParent.gameObject, (ObjectFix panel) =>
                        {
                            panel.Json_LineData = node;
                        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);
                        break;
                    case "Edit_Fix19":
                        PanelManager.Create<ObjectFix>("UI/Prefab/Object/Object_Fix19", uEditParent.gameObject, (ObjectFix panel) =>
                        {
                            mLis_RigidbodyCallback.Add(panel.OpenRigidbody);
                            panel.Json_LineData = node;
                        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);
                        break;
                    case "Edit_Fix20":
                        PanelManager.Create<ObjectFix>("UI/Prefab/Object/Object_Fix20", uEditParent.gameObject, (ObjectFix panel) =>
                        {
                            mLis_RigidbodyCallback.Add(panel.OpenRigidbody);
                            panel.Json_LineData = node;
                        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);
                        break;
                    case "Edit_Fix21":
                        PanelManager.Create<ObjectFix>("UI/Prefab/Object/Object_Fix21", uEditParent.gameObject, (ObjectFix panel) =>
                        {
                            mLis_RigidbodyCallback.Add(panel.OpenRigidbody);
                            panel.Json_LineData = node;
                        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);
                        break;
                    case "Edit_Pig":
                        PanelManager.Create<ObjectPig>("UI/Prefab/Object/Object_Pig", uEditParent.gameObject, (ObjectPig panel) =>
                        {
                            // Stores the pig so SetTotalCoin can forward counts that arrive after
                            // it exists.
                            pig = panel;
                            mLis_RigidbodyCallback.Add(panel.OpenRigidbody);
                            panel.Json_LineData = node;
                            // Covers coins reported before the pig was created. For example, if
                            // the falling-coin object reports 5 first, TotalCoin is 5 and the new
                            // pig gets 5 here. A total of 0 is not forwarded.
                            if (TotalCoin > 0)
                            {
                                pig.SetTotalCoin(TotalCoin);
                            }
                        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);
                        break;
                    case "Edit_FallCoin":
                        PanelManager.Create<ObjectFallCoin>("UI/Prefab/Object/Object_FallCoin", uEditParent.gameObject, (ObjectFallCoin panel) =>
                        {
                            // The coin effect is deferred like the rigidbodies, and the object
                            // reports its coin count back through SetTotalCoin.
                            mLis_RigidbodyCallback.Add(panel.StartEffect);
                            panel.Json_LineData = node;
                            panel.Callback = SetTotalCoin;
                        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);
                        break;
                    case "Edit_Rubber":
                        PanelManager.Create<ObjectRubber>("UI/Prefab/Object/Object_Rubber", uEditParent.gameObject, (ObjectRubber panel) =>
                        {
                            panel.Json_LineData = node;
                        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);
                        break;
                    case "Edit_Antigravity":
                        var antigravity = PanelManager.Create<ObjectAntigravity>("UI/Prefab/Object/Object_Antigravity", uEditParent.gameObject, (ObjectAntigravity panel) =>
                        {
                            panel.Json_LineData = node;
                        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);
                        // UI children draw in sibling order, so moving this object to index 0
                        // places it behind every other object under uEditParent.
                        antigravity.GetComponent<RectTransform>().SetAsFirstSibling();//设置在第一个层级
                        break;
                    case "Edit_MountPoint":
                        PanelManager.Create<ObjectMountPoint>("UI/Prefab/Object/Object_MountPoint", uEditParent.gameObject, (ObjectMountPoint panel) =>
                        {
                            panel.Json_LineData = node;
                        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);
                        break;
                    case "Edit_Conveyor":
                        PanelManager.Create<ObjectConveyor>("UI/Prefab/Object/Object_Conveyor", uEditParent.gameObject, (ObjectConveyor panel) =>
                        {
                            panel.Json_LineData = node;
                        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);
                        break;
                    case "Edit_Rocket":
                        PanelManager.Create<ObjectRocket>("UI/Prefab/Object/Object_Rocket", uEditParent.gameObject, (ObjectRocket panel) =>
                        {
                            panel.Json_LineData = node;
                        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);
                        break;
                    case "Edit_AirFan":
                        PanelManager.Create<ObjectAirFan>("UI/Prefab/Object/Object_AirFan", uEditParent.gameObject, (ObjectAirFan panel) =>
                        {
                            panel.Json_LineData = node;
                        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);
                        break;
                    case "Edit_Portal":
                        PanelManager.Create<ObjectPortal>("UI/Prefab/Object/Object_Portal", uEditParent.gameObject, (ObjectPortal panel) =>
                        {
                            panel.Json_LineData = node;
                        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);
                        break;
                    case "Edit_Prefab":
                        PanelManager.Create<ObjectPrefab>("UI/Prefab/Object/Object_Prefab", uEditParent.gameObject, (ObjectPrefab panel) =>
                        {
                            panel.Json_LineData = node;
                        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);
                        break;
                    case "Edit_TipsPen":
                        // The four tip kinds go under uEditTips, so IsSave hides them all at once.
                        PanelManager.Create<ObjectTipsPen>("UI/Prefab/Object/Object_TipsPen", uEditTips.gameObject, (ObjectTipsPen panel) =>
                        {
                            panel.Json_LineData = node;
                        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);
                        break;
                    case "Edit_TipsText":
                        PanelManager.Create<ObjectTipsText>("UI/Prefab/Object/Object_TipsText", uEditTips.gameObject, (ObjectTipsText panel) =>
                        {
                            panel.Json_LineData = node;
                        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);
                        break;
                    case "Edit_TipsArc":
                        PanelManager.Create<ObjectTipsArc>("UI/Prefab/Object/Object_TipsArc", uEditTips.gameObject, (ObjectTipsArc panel) =>
                        {
                            panel.Json_LineData = node;
                        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);
                        break;
                    case "Edit_Tips":
                        PanelManager.Create<ObjectTips>("UI/Prefab/Object/Object_Tips", uEditTips.gameObject, (ObjectTips panel) =>
                        {
                            panel.Json_LineData = node;
                        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);
                        break;
                    case "Edit_NoDraw":
                        PanelManager.Create<ObjectNoDraw>("UI/Prefab/Object/Object_NoDraw", uEditParent.gameObject, (ObjectNoDraw panel) =>
                        {
                            panel.Json_LineData = node;
                        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);
                        break;
                    case "Edit_Image":
                        PanelManager.Create<ObjectImage>("UI/Prefab/Object/Object_Image", uEditParent.gameObject, (ObjectImage panel) =>
                        {
                            panel.Json_LineData = node;
                        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);
                        break;
                    case "Edit_Spine":
                        // The created instance is kept so it can be linked to the ball once every
                        // node has been processed.
                        sObjectSpine = PanelManager.Create<ObjectSpine>("UI/Prefab/Object/Object_Spine", uEditSpine.gameObject, (ObjectSpine panel) =>
                        {
                            panel.Json_LineData = node;
                        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);
                        break;
                    case "Edit_Line":
                        PanelManager.Create<ObjectLine>("UI/Prefab/Object/Object_Line", uEditParent.gameObject, (ObjectLine panel) =>
                        {
                            // Lines and trajectories from the data also wait for the finished
                            // drawing before their rigidbodies are enabled.
                            mLis_RigidbodyCallback.Add(panel.OpenRigidbody);
                            panel.Json_LineData = node;
                        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);
                        break;
                    case "Edit_Trajectory":

                        PanelManager.Create<ObjectTrajectory>("UI/Prefab/Object/Object_Trajectory", uEditParent.gameObject, (ObjectTrajectory panel) =>
                        {
                            mLis_RigidbodyCallback.Add(panel.OpenRigidbody);
                            panel.Json_LineData = node;

                        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);
                        break;
                    #region Edit_SolidObj
                    case "Edit_SolidObj":
                        // functiontype must be an integer string; int.Parse throws on anything
                        // else, which ends the loop for all later nodes.
                        int functiontype = int.Parse(node["functiontype"].ToString());
                        string SolidPath = "UI/Prefab/Object/Object_Solid";
                        // Adds a suffix to the base path by attribute type. For example, Gravity
                        // yields "UI/Prefab/Object/Object_Solid_Gravity". A value matching no
                        // listed case keeps the plain "Object_Solid" path.
                        switch ((EditSolidObj.AttributeType)functiontype)
                        {
                            case EditSolidObj.AttributeType.Gravity:
                                SolidPath += "_Gravity";
                                break;
                            case EditSolidObj.AttributeType.Seesaw:
                                SolidPath += "_Seesaw";
                                break;
                            case EditSolidObj.AttributeType.FixedRotation:
                                SolidPath += "_FixedRotation";
                                break;
                            case EditSolidObj.AttributeType.Move:
                                SolidPath += "_Move";
                                break;
                            case EditSolidObj.AttributeType.Pitfall:
                                SolidPath += "_Pitfall";
                                break;
                            case EditSolidObj.AttributeType.Spring:
                                SolidPath += "_Spring";
                                break;
                            case EditSolidObj.AttributeType.UnableDraw:
                                SolidPath += "_UnableDraw";
                                break;
                            default:
                                break;
                        }

                        // Every solid variant, including the plain one, registers OpenRigidbody
                        // for the deferred start.
                        PanelManager.Create<ObjectSolid>(SolidPath, uEditParent.gameObject, (ObjectSolid panel) =>
                        {
                            mLis_RigidbodyCallback.Add(panel.OpenRigidbody);
                            panel.Json_LineData = node;

                        }, PanelManager.CloseType.None, 0.3f, Ease.InOutSine, null, 0);
                        break;
                    #endregion
                    default:
                        break;
                }
            }

            // The link is made only when both exist. A Unity object that has been destroyed also
            // tests as false here.
            if (sObjectSpine && sObjectBall)
            {
                sObjectBall.sObjectSpine = sObjectSpine;
            }
        }
    }
    #endregion

    /// <summary>
    /// Invoked by the drawing panel when a line is finished. It runs each registered action once
    /// and skips null entries.
    /// </summary>
    private void EventDrawLineOver()
    {
        for (int i = 0; i < mLis_RigidbodyCallback.Count; i++)
        {
            if (mLis_RigidbodyCallback[i] != null)
            {
                mLis_RigidbodyCallback[i]();
            }
        }

        // Releasing the list makes the deferred actions run only for the first finished line.
        mLis_RigidbodyCallback = null;
    }

    /// <summary>
    /// Invoked by the drawing panel with the length of the newly drawn part.
    /// </summary>
    private void EventDrawIn(float length)
    {
        DrawAllLength += length;
        // Shows the running total with float's default formatting. For example, 12.5 followed by
        // 7.5 displays "20".
        Tx_Length.text = DrawAllLength + string.Empty;
    }

    /// <summary>
    /// Entry point for the falling-coin object's callback. It always stores the count and forwards
    /// it only if a pig already exists; otherwise the pig's creation step picks it up.
    /// </summary>
    public void SetTotalCoin(int num)
    {
        TotalCoin = num;
        if (pig != null)
        {
            pig.SetTotalCoin(TotalCoin);
        }
    }
}
