/*
 * Turns one JSON record into a solid level object. It places and scales the icon, adds a draw
 * component and a matching 2D collider for the shape, then adds behaviour for the attribute type:
 * a gravity marker, a seesaw hinge, spinning, path movement, a pit or a spring. SuperOnAwake finds
 * the icon and SuperOnStart parses the record, so Json_LineData must be set before Start runs. For
 * the Move type, the waypoints from "vec" are drawn as line segments, and FixedUpdate steers the
 * icon's rigidbody from waypoint to waypoint. OpenRigidbody adds a dynamic rigidbody for the
 * Gravity type.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ObjectSolid : EffectWidget
{
    /// <summary>
    /// Read in InitData under the keys texture, size, pos, rotate, functiontype, type, loop,
    /// rot_directio, rot_time, move_speed and vec; size, pos and vec hold '|'-separated numbers.
    /// </summary>
    public JsonData Json_LineData;
    #region// Private Variable
    RectTransform ObjIcon;
    ImageDrawBase sImageDrawBase;
    Collider2D cCollider;
    RawImageMove sRawImageMove;
    Rigidbody2D sRigidbody2D;

    int fRotate_Directio;
    float fRotate_Time;
    float fMove_Speed;
    bool IsLoop;

    EditSolidObj.ObjType E_ObjType;
    EditSolidObj.AttributeType E_AttributeType;

    float mRotate;
    Vector2 mSize;
    Vector2 mPosint;

    List<Collider2D> mLis_LineRect = new List<Collider2D>();
    /// <summary>
    /// Waypoints in anchored-position units, parsed from "vec" in pairs; InitLine draws them and
    /// MovePos follows them.
    /// </summary>
    List<Vector2> mLis_Position = new List<Vector2>();

    /// <summary>
    /// Index into mLis_Position of the waypoint being approached; -1 makes the next MovePos call
    /// run its first-step setup.
    /// </summary>
    int index = -1;
    Vector2 startposition = Vector2.zero;
    Vector2 targetpostion = Vector2.zero;

    /// <summary>
    /// Direction of travel through the waypoints: it turns false when an open path passes its last
    /// point and true again when it goes below the first.
    /// </summary>
    bool Isforward = true;
    bool Isbegin = false;
    /// <summary>
    /// True once the current segment's velocity has been given to the rigidbody; it is cleared
    /// whenever a new segment is chosen.
    /// </summary>
    bool SetNewVelocity = false;
    /// <summary>
    /// Distance to the target on the previous step; resetting it to 9999 makes the first comparison
    /// of a new segment pass.
    /// </summary>
    float lastDis = 9999f;
    float nowDis;
    Vector2 velocity = Vector2.zero;

    #endregion
    protected override void SuperOnAwake()
    {
        base.SuperOnAwake();
        InitUI();
    }

    protected override void SuperOnStart()
    {
        base.SuperOnStart();
        InitData();
    }

    private void InitUI()
    {
        ObjIcon = WJUtils.FindComponent<RectTransform>(gameObject, "ObjIcon");
    }

    private void InitData()
    {
        string sTextureName = Json_LineData["texture"].ToString();
        string[] sSize = Json_LineData["size"].ToString().Split('|');
        string[] sPosint = Json_LineData["pos"].ToString().Split('|');
        mRotate = float.Parse(Json_LineData["rotate"].ToString());
        E_AttributeType = (EditSolidObj.AttributeType)int.Parse(Json_LineData["functiontype"].ToString());
        E_ObjType = (EditSolidObj.ObjType)int.Parse(Json_LineData["type"].ToString());
        IsLoop = int.Parse(Json_LineData["loop"].ToString()) == 1;

        fRotate_Directio = int.Parse(Json_LineData["rot_directio"].ToString());
        fRotate_Time = float.Parse(Json_LineData["rot_time"].ToString());
        fMove_Speed = float.Parse(Json_LineData["move_speed"].ToString());

        string[] vec = Json_LineData["vec"].ToString().Split('|');
        // The bound Length - 1, with i stepped twice per pass, reads numbers in pairs:
        // "0|0|100|0|100|50" gives (0,0), (100,0) and (100,50), and an odd trailing number is
        // dropped.
        for (int i = 0; i < vec.Length - 1; i++)
        {
            float fX = float.Parse(vec[i]);
            i++;
            float fY = float.Parse(vec[i]);
            mLis_Position.Add(new Vector2(fX, fY));
        }

        mSize = new Vector2(float.Parse(sSize[0]), float.Parse(sSize[1]));
        mPosint = new Vector2(float.Parse(sPosint[0]), float.Parse(sPosint[1]));

        // Size goes into localScale rather than sizeDelta; TriangleImgaeDraw reads this scale to
        // set its texture tiling.
        ObjIcon.localScale = mSize;
        ObjIcon.anchoredPosition = mPosint;
        // The collider must exist before ShapeAttribute, because the FixedRotation, Pitfall and
        // Spring cases use cCollider.
        ShapeCollider(E_ObjType, sTextureName);
        ShapeAttribute(E_AttributeType);

        ObjIcon.localEulerAngles = new Vector3(0, 0, mRotate);
        if (sRawImageMove == null)
        {
            sRawImageMove = ObjIcon.gameObject.AddComponent<RawImageMove>();
            // The texture moves with no vertical speed and its UVs adapt to the object's size.
            sRawImageMove.VerticalSpeed = 0;
            sRawImageMove.NeedMoveUV = true;
            sRawImageMove.NeedSelfAdaption = true;
        }
    }

    /// <summary>
    /// Pairs a draw component with a collider of the same shape. The triangle path uses the same
    /// three corners as TriangleImgaeDraw's vertices, so once the icon is scaled the collider
    /// matches the drawn triangle.
    /// </summary>
    private void ShapeCollider(EditSolidObj.ObjType type, string textureName)
    {
        switch (type)
        {
            case EditSolidObj.ObjType.Circle:
                sImageDrawBase = ObjIcon.gameObject.AddComponent<CircleImageDraw>();
                cCollider = ObjIcon.gameObject.AddComponent<CircleCollider2D>();
                break;
            case EditSolidObj.ObjType.Triangle:
                sImageDrawBase = ObjIcon.gameObject.AddComponent<TriangleImgaeDraw>();
                PolygonCollider2D polygonCollider2D = ObjIcon.gameObject.AddComponent<PolygonCollider2D>();
                cCollider = polygonCollider2D;
                Vector2[] mVector2s = new Vector2[] { new Vector2(0, 0.5f), new Vector2(0.5f, -0.5f), new Vector2(-0.5f, -0.5f) };//设置正三角形
                polygonCollider2D.pathCount = 1;
                polygonCollider2D.SetPath(0, mVector2s);
                break;
            case EditSolidObj.ObjType.Rectangle:
                sImageDrawBase = ObjIcon.gameObject.AddComponent<ImageDrawBase>();
                cCollider = ObjIcon.gameObject.AddComponent<BoxCollider2D>();
                break;
        }

        sImageDrawBase.TextureName = textureName;
    }

    private void ShapeAttribute(EditSolidObj.AttributeType type)
    {
        switch (type)
        {
            case EditSolidObj.AttributeType.Component:
                break;
            case EditSolidObj.AttributeType.Gravity:
                ColliderMessage sGravitySolid = ObjIcon.gameObject.AddComponent<ColliderMessage>();
                sGravitySolid.mColliderType = ColliderMessage.ColliderType.GravitySolid;
                break;
            case EditSolidObj.AttributeType.Seesaw:
                // The seesaw needs a HingeJoint2D already on the icon and a child "axle" with a
                // Rigidbody2D; the hinge is linked to the axle, and the "icon" node is moved onto
                // the object's position.
                HingeJoint2D sHingeJoint2D = ObjIcon.GetComponent<HingeJoint2D>();
                Rigidbody2D sAxleRigidbody = WJUtils.FindComponent<Rigidbody2D>(ObjIcon.gameObject, "axle");
                sHingeJoint2D.connectedBody = sAxleRigidbody;
                WJUtils.FindComponent<RectTransform>(gameObject, "icon").anchoredPosition = ObjIcon.anchoredPosition;
                break;
            case EditSolidObj.AttributeType.FixedRotation:
                // Only the physics material and the fixed-point marker are set here; the spinning
                // itself happens in FixedUpdate.
                cCollider.sharedMaterial = Resources.Load<PhysicsMaterial2D>("PhysicsMaterial2D/Rotate");
                RectTransform sFixedPoint = WJUtils.FindComponent<RectTransform>(gameObject, "sp_fixedpoint");
                sFixedPoint.anchoredPosition = ObjIcon.anchoredPosition;
                break;
            case EditSolidObj.AttributeType.Move:
                // Movement uses the Rigidbody2D already on the icon, and the path lines are drawn
                // once here.
                sRigidbody2D = ObjIcon.gameObject.GetComponent<Rigidbody2D>();
                InitLine();
                break;
            case EditSolidObj.AttributeType.Pitfall:
                // cCollider sits on the icon, so the DiePitfall marker goes on the same object as
                // the collider.
                ColliderMessage sDiePitfall = cCollider.gameObject.AddComponent<ColliderMessage>();
                sDiePitfall.mColliderType = ColliderMessage.ColliderType.DiePitfall;
                break;
            case EditSolidObj.AttributeType.Spring:
                cCollider.sharedMaterial = Resources.Load<PhysicsMaterial2D>("PhysicsMaterial2D/Spring");
                break;
            case EditSolidObj.AttributeType.UnableDraw:
                break;
        }
    }

    //开启物体的刚体以及开启物体的功能性结束
    //开始运动
    public void OpenRigidbody()
    {
        AddRigidbody();
    }
    /// <summary>
    /// Gravity objects get a new dynamic Rigidbody2D whose mass comes from the collider; Move
    /// objects fetch their existing body again; every other type gets no rigidbody here.
    /// </summary>
    private void AddRigidbody()
    {
        switch (E_AttributeType)
        {
            case EditSolidObj.AttributeType.Gravity:
                sRigidbody2D = ObjIcon.gameObject.AddComponent<Rigidbody2D>();
                sRigidbody2D.simulated = true;
                sRigidbody2D.useAutoMass = true;
                break;
            case EditSolidObj.AttributeType.Move:
                sRigidbody2D = ObjIcon.gameObject.GetComponent<Rigidbody2D>();
                break;
        }
    }

    /// <summary>
    /// Draws one segment for each pair of neighbouring waypoints, plus a closing segment from last
    /// to first when loop is set. Three looped points give three segments, and a single point gives
    /// none. IsLoop changes only these drawn lines; MovePos never reads it.
    /// </summary>
    private void InitLine()
    {
        Vector3 mStart = Vector3.zero;

        for (int i = 0; i < mLis_Position.Count; i++)
        {
            if (i == 0)
            {
                mStart = mLis_Position[i];
            }
            else
            {
                NewMoveLine(mStart, mLis_Position[i]);
                mStart = mLis_Position[i];
                if (i == mLis_Position.Count - 1 && IsLoop)
                {
                    NewMoveLine(mLis_Position[i], mLis_Position[0]);
                }
            }
        }
    }

    /// <summary>
    /// Each segment is a new child GameObject with its own LineRenderer and its own material
    /// instance. useWorldSpace is false, so a and b are in this widget's local space.
    /// </summary>
    private void NewMoveLine(Vector2 a, Vector2 b)
    {
        LineRenderer uLineRenderer = new GameObject("Line").AddComponent<LineRenderer>();
        uLineRenderer.material = new Material(Shader.Find("Custom/Puzzle Line"));
        uLineRenderer.alignment = LineAlignment.TransformZ;
        uLineRenderer.sortingLayerName = "LevelLine";
        uLineRenderer.widthMultiplier = 8;                 //线宽
        uLineRenderer.material.mainTexture = Resources.Load<Texture>("UI/Texture/Line/MoveQuadLine");
        uLineRenderer.useWorldSpace = false;                        //设置子物体   

        uLineRenderer.transform.SetParent(transform, false);
        //创建收尾两点
        uLineRenderer.positionCount = 2;
        uLineRenderer.SetPosition(0, a);
        uLineRenderer.SetPosition(1, b);
        //设置纹理
        float length = Vector3.Distance(a, b);
        // The texture repeats length / width times so its tiles keep their proportions; a 160-unit
        // segment at width 8 repeats 20 times.
        uLineRenderer.material.mainTextureScale = new Vector2(length / uLineRenderer.widthMultiplier, 1);
    }

    private void FixedUpdate()
    {
        switch (E_AttributeType)
        {
            case EditSolidObj.AttributeType.FixedRotation:
                // Degrees per physics step are direction × step time × rot_time × 50. With
                // direction 1, rot_time 2 and a 0.02 s step, that is 2° per step, or 100° per
                // second; a negative direction turns the other way.
                ObjIcon.transform.Rotate(0, 0, fRotate_Directio * Time.deltaTime * fRotate_Time * 50);
                break;
            case EditSolidObj.AttributeType.Move:
                MovePos();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Moves the icon by setting the rigidbody's velocity toward the current target. With fewer
    /// than two waypoints, one point pins the icon there and an empty list leaves it alone.
    /// </summary>
    private void MovePos()
    {
        if (mLis_Position.Count < 2)
        {
            if (mLis_Position.Count == 1)
            {
                ObjIcon.anchoredPosition = mLis_Position[0];
            }
            return;
        }

        // First call: snap to waypoint 0, aim at waypoint 1, and set the velocity to the unit
        // direction × move_speed.
        if (index == -1)
        {
            index = 0;
            ObjIcon.anchoredPosition = mLis_Position[index];

            index = index + 1;
            startposition = ObjIcon.anchoredPosition;            //起点
            targetpostion = mLis_Position[index];

            velocity = (targetpostion - startposition).normalized;   //方向
            Debug.Log(velocity);
            velocity = velocity * fMove_Speed;
            Debug.Log(velocity);
        }

        // Arrival is noticed when the distance stops shrinking: while it falls or holds, the icon
        // is still approaching; once it grows, the icon has overshot and is snapped back onto the
        // target.
        nowDis = Vector3.Distance(ObjIcon.anchoredPosition, targetpostion);   //计算目标距离
        if (nowDis <= lastDis)
        {
            lastDis = nowDis;
            // The velocity is applied once per segment, and again only if something has brought
            // the body to a stop.
            if (!SetNewVelocity || sRigidbody2D.velocity == Vector2.zero)
            {
                sRigidbody2D.velocity = velocity;
                SetNewVelocity = true;
            }
        }
        else
        {
            ObjIcon.anchoredPosition = targetpostion;

            if (Isforward)
            {
                index = index + 1;                                                                                  //按照初始方向索引自加
            }
            else
            {
                index = index - 1;                                                                                  //按相反方向索引自减
            }

            // Closed path A,B,C,A: index 4 is clamped to 3, point 3 equals point 0, so it goes on
            // forward to index 1 (B). Open path A,B,C: index 3 is clamped to 2, C is not A, so it
            // turns back to index 1. It then runs C→B→A, reaches -1 and turns forward to index 1.
            if (index >= mLis_Position.Count)
            {
                index = mLis_Position.Count - 1;                                                                    //首先检测是否产生索引溢出

                if (mLis_Position[index] == mLis_Position[0])
                {
                    index = 1;                                                                                      //索引溢出并且位置点闭合则指向第二个位置点继续运行并且继续向前运行
                }
                else
                {
                    index = mLis_Position.Count - 2;                                                                //索引溢出但是位置点没有闭合则指向最后一个位置点并且朝反方向运动
                    Isforward = false;
                }
            }
            else if (index < 0)
            {
                Isforward = true;
                index = 1;                                                                                          //产生索引小于0,则将朝向改变
            }

            // The direction is measured from the snapped position, so each segment starts exactly
            // on its waypoint.
            startposition = ObjIcon.anchoredPosition;
            targetpostion = mLis_Position[index];

            velocity = (targetpostion - startposition).normalized * fMove_Speed;

            // Clearing both values makes the next step apply the new velocity and start the
            // distance test over.
            SetNewVelocity = false;
            lastDis = 9999f;
        }
    }
}
