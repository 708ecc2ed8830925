/*
 * Edits one solid shape. ObjIcon carries a drawing component and a 2D collider picked by ObjType,
 * and a texture picked by AttributeType. Move also gets an EditTips path child, and FixedRotation
 * and Move show their settings in the EditorLis panel. The EditFixation handle reports pose
 * changes through OnChangeSize. Pose changes made from the panel are pushed back to the handle
 * with SetSizeStart, and handle angles go to the panel through ChangeInput01, so handle, panel and
 * icon agree. SetTypeAndAttribute must run before a size drag, since OnChangeSize writes to the
 * drawing component it creates; LoadJson calls it itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Globalization;
using LitJson;
using DG.Tweening;

public class EditSolidObj : MonoBehaviour
{
    /// <summary>
    /// Stored as its int value under "type", so reordering the members changes what saved data
    /// loads as.
    /// </summary>
    public enum ObjType
    {
        Circle,
        Rectangle, //矩形
        Triangle, //三角形
    }
    public ObjType eObjType = ObjType.Triangle;
    /// <summary>
    /// Saved as its int value under "functiontype", with the same ordering rule as ObjType.
    /// </summary>
    public enum AttributeType
    {
        Component,
        Gravity, //引力体
        Seesaw, //跷跷板
        FixedRotation, //定轴转动
        Move, //移动
        Pitfall,//陷阱
        Spring,//弹簧
        UnableDraw, //不可画
    }
    public AttributeType eAttributeType;

    public ED_Void EveneBtnSelect;

    /// <summary>
    /// Path editor child created by ClickNewTexture for the Move behaviour; ToJson reads its points
    /// into vec.
    /// </summary>
    EditTips MoveLine;
    RawImageMove sRawImageMove;
    /// <summary>
    /// Shape drawing component on ObjIcon, replaced by ChangeType. OnChangeSize and ClickNewTexture
    /// use it, so it must exist before either runs.
    /// </summary>
    ImageDrawBase sImageDrawBase;
    Collider2D cCollider;
    public string TextureName = "component";


    RectTransform RectEditor;
    RectTransform ObjIcon;
    LineRenderer Line_Track;
    /// <summary>
    /// OnEditTrack copies these models' TrackPos values into Line_Track in list order, and
    /// OnDestroyTrack keeps each TrackIndex equal to its position.
    /// </summary>
    List<EditorTrackModel> Lis_TrackModel = new List<EditorTrackModel>();
    /// <summary>
    /// Path points parsed from vec by LoadJson and handed to MoveLine when it is created.
    /// </summary>
    List<Vector2> mLis_Position = new List<Vector2>();
    EditFixation Editor_Fixation;
    Rigidbody2D ObjRigidbody;

    /// <summary>
    /// Panel sections shown only for FixedRotation and Move respectively.
    /// </summary>
    RectTransform mSetRotate;
    RectTransform mSetMove;
    EditorLis sEditorLis;


    RectTransform RectTrack;
    RectTransform TrackContent;
    EditorTrackModel sTrackModel;



    bool isSelect = true;
    public bool IsSelect
    {
        get
        {
            return isSelect;
        }
        set
        {

            // Shows or hides the size handle and the panel together, plus the move path when one
            // exists; InitUI must have run.
            isSelect = value;
            RectEditor.gameObject.SetActive(isSelect);
            sEditorLis.gameObject.SetActive(isSelect);
            if (MoveLine != null)
            {
                MoveLine.gameObject.SetActive(isSelect);

            }
        }
    }
    // Use this for initialization
    void Awake()
    {
        InitUI();
    }

    void InitUI()
    {
        ObjIcon = WJUtils.FindComponent<RectTransform>(gameObject, "ObjIcon");
        ObjRigidbody = WJUtils.FindComponent<Rigidbody2D>(gameObject, "ObjIcon");
        RectEditor = WJUtils.FindComponent<RectTransform>(gameObject, "Editor");
        Line_Track = WJUtils.FindComponent<LineRenderer>(gameObject, "Line_Track");
        RectTrack = WJUtils.FindComponent<RectTransform>(gameObject, "Track");
        TrackContent = WJUtils.FindComponent<RectTransform>(gameObject, "TrackContent");
        sTrackModel = WJUtils.FindComponent<EditorTrackModel>(gameObject, "TrackModel");

        Editor_Fixation = WJUtils.FindComponent<EditFixation>(gameObject, "Editor_Fixation");
        Editor_Fixation.Event_DragSize += OnChangeSize;

        sEditorLis = PanelManager.Create<EditorLis>("UI/Prefab/Edit/EditorLis", gameObject, (panel) =>
        {
            panel.EditorTypr = EditMapEditor.TagerType.SolidObj;
            panel.ED_Centered += OnClickCentered;
            panel.ED_Mirroring += OnClickMirroring;
            panel.ED_ChangeRectObj_01 += OnChangeAngles01;
            panel.ED_ChangeTime += RotateTime;
            panel.ED_ChangedSpeed += MoveSpeed;
            panel.ED_ChangeDirection += RotateDirection;

        }, PanelManager.CloseType.None);
        // Both are looked up inside the panel, so the panel has to be created first.
        mSetRotate = WJUtils.FindComponent<RectTransform>(sEditorLis.gameObject, "SetRotate");
        mSetMove = WJUtils.FindComponent<RectTransform>(sEditorLis.gameObject, "SetMove");
    }
    void OnClickCentered()
    {
        ObjIcon.anchoredPosition = new Vector2(0, ObjIcon.anchoredPosition.y);
        // The handle is reset to the new pose, so its next drag starts from where the icon now is.
        Editor_Fixation.SetSizeStart(ObjIcon.anchoredPosition, ObjIcon.localScale, ObjIcon.localEulerAngles.z);
    }

    void OnClickMirroring()
    {
        // Mirrors about x = 0, so (80, -30) becomes (-80, -30).
        ObjIcon.anchoredPosition = new Vector2(ObjIcon.anchoredPosition.x * -1, ObjIcon.anchoredPosition.y);
        Editor_Fixation.SetSizeStart(ObjIcon.anchoredPosition, ObjIcon.localScale, ObjIcon.localEulerAngles.z);
    }

    void OnChangeSize(Vector2 p1, Vector2 p2, float p3)
    {
        // Applies the pose reported by the handle and echoes the angle to the panel. The texture
        // scale follows the object scale, so (2, 3, 1) gives (2, 3).
        ObjIcon.anchoredPosition = p1;
        ObjIcon.localScale = p2;
        ObjIcon.localEulerAngles = new Vector3(0, 0, p3);
        sEditorLis.ChangeInput01(p3);
        sImageDrawBase.material.mainTextureScale = ObjIcon.localScale;
    }

    void OnChangeAngles01(float angles)
    {
        ObjIcon.localEulerAngles = new Vector3(0, 0, angles);
        Editor_Fixation.SetSizeStart(ObjIcon.anchoredPosition, new Vector2(ObjIcon.localScale.x, ObjIcon.localScale.y), angles);
    }
    void Start()
    {

    }
    /// <summary>
    /// ChangeType already reapplies the old behaviour's texture; the call after it sets the
    /// requested behaviour, which is the one that stays.
    /// </summary>
    public void SetTypeAndAttribute(ObjType type, AttributeType attributeType)
    {
        ChangeType(type);
        ClickNewTexture(attributeType);
    }
    void ChangeType(ObjType type)
    {
        eObjType = type;
        if (sImageDrawBase != null)
        {
            // Removed at once: a second Graphic can't be added while this one is still attached.
            DestroyImmediate(sImageDrawBase);
            sImageDrawBase = null;

        }
        // The old collider is removed before a new one of the chosen shape is added.
        if (cCollider != null)
        {
            Destroy(cCollider);
            sImageDrawBase = null;
        }
        switch (eObjType)
        {
            case ObjType.Circle:
                sImageDrawBase = ObjIcon.gameObject.AddComponent<CircleImageDraw>();
                cCollider = ObjIcon.gameObject.AddComponent<CircleCollider2D>();
                // Only the circle sets IsEqual to true on the handle; triangle and rectangle set
                // it to false.
                Editor_Fixation.IsEqual = true;
                break;
            case ObjType.Triangle:
                sImageDrawBase = ObjIcon.gameObject.AddComponent<TriangleImgaeDraw>();
                PolygonCollider2D triangle = ObjIcon.gameObject.AddComponent<PolygonCollider2D>();
                cCollider = triangle;
                // A triangle in the object's unit box with its apex at top center; the collider's
                // points are local, so the object's scale stretches it.
                Vector2[] points = new Vector2[]{
                    new Vector2(0,0.5f),
                    new Vector2(0.5f,-0.5f),
                    new Vector2(-0.5f,-0.5f)
                };
                triangle.pathCount = 1;
                triangle.SetPath(0, points);
                Editor_Fixation.IsEqual = false;
                break;
            case ObjType.Rectangle:
                Editor_Fixation.IsEqual = false;
                sImageDrawBase = ObjIcon.gameObject.AddComponent<ImageDrawBase>();
                cCollider = ObjIcon.gameObject.AddComponent<BoxCollider2D>();
                break;

        }
        // Added and configured on the first call only, and kept across shape changes.
        if (sRawImageMove == null)
        {
            sRawImageMove = ObjIcon.gameObject.AddComponent<RawImageMove>();
            sRawImageMove.VerticalSpeed = 0;
            sRawImageMove.NeedMoveUV = true;
            sRawImageMove.NeedSelfAdaption = true;
        }
        // The Button and its listener are added only once, like RawImageMove above.
        RectTransform btn_select = WJUtils.FindComponent<RectTransform>(gameObject, "btn_select");
        if (btn_select.GetComponent<Button>() == null)
        {
            btn_select.gameObject.AddComponent<Button>().onClick.AddListener(OnClickSelect);
        }
        // Puts the current behaviour's texture onto the drawing component just created.
        ClickNewTexture(eAttributeType);
    }
    void ClickNewTexture(AttributeType type)
    {
        // Kept for UnableDraw, which has no texture of its own in the switch below.
        string newTexture = "component";
        eAttributeType = type;
        mSetRotate.gameObject.SetActive(eAttributeType == AttributeType.FixedRotation);
        mSetMove.gameObject.SetActive(eAttributeType == AttributeType.Move);

        // Move gets one path child, filled from mLis_Position, which holds the loaded points or
        // stays empty; other behaviours destroy an existing path.
        if (eAttributeType == AttributeType.Move)
        {
            if (MoveLine == null)
            {
                GameObject line = Common.InstantiateDump("UI/Prefab/Edit/Edit_Tips", gameObject);
                MoveLine = line.GetComponent<EditTips>();
                MoveLine.isTestLine = true;
                MoveLine.LoadLineJson(mLis_Position);
                MoveLine.Editor.gameObject.SetActive(false);
            }
        }
        else
        {
            if (MoveLine != null)
            {
                GameObject.Destroy(MoveLine.gameObject);
            }
        }

        // The seesaw marker shows for the seesaw only.
        WJUtils.FindComponent<RectTransform>(gameObject, "sp_gravity").gameObject.SetActive(eAttributeType == AttributeType.Seesaw);
        switch (eAttributeType)
        {
            case AttributeType.Component:
                newTexture = "muwen";
                break;
            case AttributeType.Gravity:
                newTexture = "gravity";
                break;
            case AttributeType.Seesaw:
                newTexture = "seesaw";
                break;
            case AttributeType.FixedRotation:
                newTexture = "rotate";

                break;
            case AttributeType.Move:
                newTexture = "move";
                break;
            case AttributeType.Pitfall:
                newTexture = "pitfall";
                break;
            case AttributeType.Spring:
                newTexture = "spring";
                break;
            case AttributeType.UnableDraw:
                break;
        }

        // ToJson saves the name; UpdateTexture needs the drawing component that ChangeType made.
        TextureName = newTexture;
        sImageDrawBase.UpdateTexture(newTexture);
    }

    /// <summary>
    /// These three store the panel's values so that ToJson can save them.
    /// </summary>
    void RotateDirection(int arg0)
    {
        fRotate_Directio = arg0;
    }

    void RotateTime(float arg0)
    {
        fRotate_Time = arg0;
    }

    void MoveSpeed(float arg0)
    {
        fMove_Speed = arg0;
    }
    /// <summary>
    /// Removes the whole solid object, not only a line.
    /// </summary>
    void DestroyLine()
    {
        Destroy(gameObject);
    }
    void OnClickSelect()
    {
        if (EveneBtnSelect != null)
        {
            EveneBtnSelect();

        }
    }
    void OnEditTrack()
    {
        // The track line is rebuilt only while the rigidbody flag is off. Its point count follows
        // the list, so zero models give an empty line.
        if (!IsOpenRigidbody)
        {
            Line_Track.positionCount = Lis_TrackModel.Count;
            for (int a = 0; a < Lis_TrackModel.Count; a++)
            {
                Line_Track.SetPosition(a, Lis_TrackModel[a].TrackPos);
            }
        }

    }
    void OnDestroyTrack(int index, Vector2 pos)
    {
        // Models after the removed one shift down by one: removing index 1 from four models turns
        // indices 2 and 3 into 1 and 2.
        for (int a = 0; a < Lis_TrackModel.Count; a++)
        {
            if (a > index)
            {
                Lis_TrackModel[a].TrackIndex--;
            }
        }
        Lis_TrackModel.RemoveAt(index);
        // Also run when the list is empty, so the removed track line is cleared.
        OnEditTrack();
    }
    /// <summary>
    /// LoadJson sets these, with rot_directio, rot_time and move_speed falling back to 1 when
    /// absent; before loading they are false or 0.
    /// </summary>
    bool IsLoop;
    bool IsOpenRigidbody;
    int fRotate_Directio;
    float fRotate_Time;
    bool IsOpenMove;
    float fMove_Speed;

    /// <summary>
    /// Any exception from the lookup or its conversion yields catchKey instead, so absent keys take
    /// that default.
    /// </summary>
    string TryGetData(LitJson.JsonData Json_LineData, string key, string catchKey = "")
    {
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
        // type and functiontype fall back to an empty string, which int.Parse rejects with an
        // exception, so both keys are required. pos and size need two '|'-separated numbers.
        string texture = TryGetData(Json_LineData, "texture", string.Empty);
        eObjType = (ObjType)int.Parse(TryGetData(Json_LineData, "type", string.Empty));
        string[] size = TryGetData(Json_LineData, "size", string.Empty).Split('|');
        string[] pos = TryGetData(Json_LineData, "pos", string.Empty).Split('|');
        float rotate = float.Parse(TryGetData(Json_LineData, "rotate", "0"));

        // Only 1 sets rigidbody or loop; any other integer clears it.
        IsOpenRigidbody = int.Parse(TryGetData(Json_LineData, "rigidbody", "0")) == 1;
        IsLoop = int.Parse(TryGetData(Json_LineData, "loop", "0")) == 1;
        eAttributeType = (AttributeType)int.Parse(TryGetData(Json_LineData, "functiontype", string.Empty));
        fRotate_Directio = int.Parse(TryGetData(Json_LineData, "rot_directio", "1"));
        fRotate_Time = float.Parse(TryGetData(Json_LineData, "rot_time", "1"));
        fMove_Speed = float.Parse(TryGetData(Json_LineData, "move_speed", "1"));
        string[] Line = TryGetData(Json_LineData, "vec", string.Empty).Split('|');
        // Reads vec in x, y pairs, so "1|2|3|4" gives (1, 2) and (3, 4). A trailing odd value and
        // an empty string add nothing.
        for (int a = 0; a < Line.Length - 1; a++)
        {
            float x = float.Parse(Line[a]);
            a++;
            float y = float.Parse(Line[a]);
            mLis_Position.Add(new Vector2(x, y));
        }
        // The panel labels get the loaded values as text before the object is rebuilt.
        sEditorLis.UpdateLabelDirection(fRotate_Directio + "");
        sEditorLis.UpdateLabelTime(fRotate_Time + "");
        sEditorLis.UpdateLabelSpeed(fMove_Speed + "");


        TextureName = texture;
        // Shape, collider, texture and panel sections are rebuilt before the pose is applied; the
        // handle and panel are then synced to that pose.
        SetTypeAndAttribute(eObjType, eAttributeType);
        ObjIcon.anchoredPosition = new Vector2(float.Parse(pos[0]), float.Parse(pos[1]));
        ObjIcon.localScale = new Vector3(float.Parse(size[0]), float.Parse(size[1]), 1);
        ObjIcon.localEulerAngles = new Vector3(0, 0, rotate);
        Editor_Fixation.SetSizeStart(ObjIcon.anchoredPosition, ObjIcon.localScale, ObjIcon.localEulerAngles.z);
        sEditorLis.ChangeInput01(ObjIcon.localEulerAngles.z);
    }

    /// <summary>
    /// Returns the fields without their outer braces. rigidbody and loop are written as LoadJson
    /// read them. vec is written empty unless the behaviour is Move.
    /// </summary>
    public string ToJson()
    {
        // LoadJson does not read name. The other keys match what it reads, with type and behaviour
        // written as bare integers.
        string Json_MetaData = "\"name\":\"Edit_SolidObj\",";

        Json_MetaData += "\"texture\":\"" + TextureName + "\",";
        Json_MetaData += "\"functiontype\":" + (int)eAttributeType + ",";
        Json_MetaData += "\"type\":" + (int)eObjType + ",";
        //编辑器未写功能 只保存数据
        Json_MetaData += "\"rigidbody\":" + (IsOpenRigidbody ? 1 : 0) + ",";
        Json_MetaData += "\"loop\":" + (IsLoop ? 1 : 0) + ",";
        Json_MetaData += "\"rot_directio\":" + fRotate_Directio + ",";
        // Unquoted JSON numbers take a '.' whatever the culture.
        Json_MetaData += "\"rot_time\":" + fRotate_Time.ToString(CultureInfo.InvariantCulture) + ",";
        Json_MetaData += "\"move_speed\":" + fMove_Speed.ToString(CultureInfo.InvariantCulture) + ",";
        string mLinePoints = string.Empty;
        if (MoveLine != null)
        {
            mLinePoints = MoveLine.LineToJson();
        }
        Json_MetaData += "\"vec\":\"" + mLinePoints + "\",";

        // size, pos and rotate are quoted strings, with pairs split on '|' as LoadJson expects.
        Json_MetaData += "\"size\":\"" + ObjIcon.transform.localScale.x + "|" + ObjIcon.transform.localScale.y + "\",";
        Json_MetaData += "\"pos\":\"" + ObjIcon.anchoredPosition.x + "|" + ObjIcon.anchoredPosition.y + "\",";
        Json_MetaData += "\"rotate\":\"" + ObjIcon.localEulerAngles.z + "\"";
        return Json_MetaData;
    }
}
