/*
 * Places two linked portals from JSON line data and teleports the player ball between them. On
 * awake it finds each portal's graphic, its "transfer" trigger (given a ColliderMessage listener)
 * and its "rebound" collider; on start InitData sets skin, idle animations, positions and
 * rotations. A ball entering one transfer trigger is moved to the other gate, its velocity stored
 * and zeroed, a flag raised and the destination's rebound collider disabled. The enter event this
 * causes at the destination sees the flag and launches the ball. Leaving that gate clears the flag
 * and re-enables its rebound. The two flags and vec_Velocity are the state shared by all four
 * handlers.
 */
using Spine.Unity;
using LitJson;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

public class ObjectPortal : EffectWidget
{

    /// <summary>
    /// Must be assigned before SuperOnStart runs; read for the keys "texture", "linepos01",
    /// "linepos02", "rotate01" and "rotate02".
    /// </summary>
    public JsonData Json_LineData;

    /// <summary>
    /// Portal_01 and Graphic_Portal_01 are looked up by the same child name "Portal_01", so they
    /// belong to the same object.
    /// </summary>
    RectTransform Portal_01;
    RectTransform Portal_02;

    SkeletonGraphic Graphic_Portal_01;
    SkeletonGraphic Graphic_Portal_02;

    PolygonCollider2D Collider_01;
    PolygonCollider2D Collider_02;

    PolygonCollider2D Rebound_01;
    PolygonCollider2D Rebound_02;

    /// <summary>
    /// isOutCollider_01 is true from a teleport out of portal 1 until something leaves portal 2's
    /// trigger; while set, portal 2 launches instead of teleporting, so the ball is not bounced
    /// straight back.
    /// </summary>
    bool isOutCollider_01 = false;
    bool isOutCollider_02 = false;

    /// <summary>
    /// Only one stored velocity serves both directions; it holds the entry velocity of the latest
    /// teleport.
    /// </summary>
    Vector3 vec_Velocity = new Vector3();
    #region override
    protected override void SuperOnAwake()
    {
        base.SuperOnAwake();

        Portal_01 = WJUtils.FindComponent<RectTransform>(gameObject, "Portal_01");
        Portal_02 = WJUtils.FindComponent<RectTransform>(gameObject, "Portal_02");

        Graphic_Portal_01 = WJUtils.FindComponent<SkeletonGraphic>(gameObject, "Portal_01");
        Collider_01 = WJUtils.FindComponent<PolygonCollider2D>(Graphic_Portal_01.gameObject, "transfer");
        // Listeners are attached only to the transfer colliders; the rebound colliders are only
        // toggled.
        ColliderMessage colliderMsg1 = Collider_01.gameObject.AddComponent<ColliderMessage>();
        colliderMsg1.ED_TriggerEnter2D += OnTriggerEnter01;
        colliderMsg1.ED_TriggerExit2D += OnTriggerExit01;
        Rebound_01 = WJUtils.FindComponent<PolygonCollider2D>(Graphic_Portal_01.gameObject, "rebound");

        Graphic_Portal_02 = WJUtils.FindComponent<SkeletonGraphic>(gameObject, "Portal_02");
        Collider_02 = WJUtils.FindComponent<PolygonCollider2D>(Graphic_Portal_02.gameObject, "transfer");
        ColliderMessage colliderMsg2 = Collider_02.gameObject.AddComponent<ColliderMessage>();
        colliderMsg2.ED_TriggerEnter2D += OnTriggerEnter02;
        colliderMsg2.ED_TriggerExit2D += OnTriggerExit02;
        Rebound_02 = WJUtils.FindComponent<PolygonCollider2D>(Graphic_Portal_02.gameObject, "rebound");
    }

    protected override void SuperOnStart()
    {
        base.SuperOnStart();
        InitData();
    }
    #endregion

    #region 初始化数据
    void InitData()
    {
        // Each linepos value is "x|y", for example "120|-40" gives anchoredPosition (120, -40);
        // parts after the second are ignored, and fewer than two parts throws.
        string strTextureName = Json_LineData["texture"].ToString();
        string[] strLinePos01 = Json_LineData["linepos01"].ToString().Split('|');
        string[] strLinePos02 = Json_LineData["linepos02"].ToString().Split('|');
        float rotate01 = float.Parse(Json_LineData["rotate01"].ToString());
        float rotate02 = float.Parse(Json_LineData["rotate02"].ToString());

        ChangeTexture(strTextureName);
        Portal_01.anchoredPosition = new Vector2(float.Parse(strLinePos01[0]), float.Parse(strLinePos01[1]));
        Portal_02.anchoredPosition = new Vector2(float.Parse(strLinePos02[0]), float.Parse(strLinePos02[1]));
        Portal_01.transform.localEulerAngles = new Vector3(0, 0, rotate01);
        Portal_02.transform.localEulerAngles = new Vector3(0, 0, rotate02);
    }
    /// <summary>
    /// 更改SkeletonGraphic的皮肤和动画
    /// </summary>
    void ChangeTexture(string textureName)
    {
        // An unmatched texture name leaves the skins at whatever initialSkinName already held.
        switch (textureName)
        {
            case "Editor_Portal":
                Graphic_Portal_01.initialSkinName = "Yellow";
                Graphic_Portal_02.initialSkinName = "Yellow";
                break;
            case "Editor_Portal2":
                Graphic_Portal_01.initialSkinName = "Green";
                Graphic_Portal_02.initialSkinName = "Green";
                break;
            case "Editor_Portal3":
                Graphic_Portal_01.initialSkinName = "Blue";
                Graphic_Portal_02.initialSkinName = "Blue";
                break;
        }
        // The animations are set after Initialize so they play on the rebuilt skeleton with the
        // new skin.
        Graphic_Portal_01.Initialize(true);
        Graphic_Portal_02.Initialize(true);

        // The idles loop on tracks 0 and 1; the one-shot click animations use track 3, so they
        // layer over the idles rather than replacing them.
        Graphic_Portal_01.AnimationState.SetAnimation(0, "aniIdle1", true);
        Graphic_Portal_01.AnimationState.SetAnimation(1, "aniIdle2", true);
        Graphic_Portal_02.AnimationState.SetAnimation(0, "aniIdle1", true);
        Graphic_Portal_02.AnimationState.SetAnimation(1, "aniIdle2", true);
    }
    #endregion
    #region implement

    void OnTriggerEnter01(Collider2D ball, ColliderMessage self)
    {
        ColliderMessage colliderMsg = ball.gameObject.GetComponent<ColliderMessage>();
        // Only when no ball is in transit from portal 2 does this gate act as an entrance.
        if (!isOutCollider_02)
        {
            if (colliderMsg != null)
            {
                if (colliderMsg.mColliderType == ColliderMessage.ColliderType.PlayerBall)
                {
                    // Moves the ball to portal 2's transfer collider in world space; zeroing
                    // velocity holds it there until portal 2's enter handler launches it.
                    colliderMsg.transform.position = Collider_02.transform.position;
                    vec_Velocity = colliderMsg.gameObject.GetComponent<Rigidbody2D>().velocity;
                    colliderMsg.gameObject.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
                    Graphic_Portal_01.AnimationState.SetAnimation(3, "aniClickIn", false);
                    isOutCollider_01 = true;
                    // Disabled so the ball appearing at portal 2 is not pushed back by its rebound
                    // collider; re-enabled in OnTriggerExit02.
                    Rebound_02.enabled = false;
                }
                else if (colliderMsg.mColliderType == ColliderMessage.ColliderType.GravitySolid)
                {
                    // A GravitySolid is destroyed through its collider's parent, so its collider
                    // sits on a child object.
                    Destroy(ball.transform.parent.gameObject);
                }
            }
            else if (ball.name == "cc2d")
            {
                Destroy(ball.transform.parent.gameObject);
            }
        }
        else if (colliderMsg != null)
        {
            // Exit branch: the ball leaves along this gate's local right axis at the speed it
            // entered with. For example, an entry velocity of (3, 4) gives speed 5, so a gate
            // rotated 90 degrees sends it out at (0, 5). A collider without a ColliderMessage
            // entering while the flag is set is left alone.
            colliderMsg.gameObject.GetComponent<Rigidbody2D>().velocity = Portal_01.transform.right * vec_Velocity.magnitude;
            Graphic_Portal_01.AnimationState.SetAnimation(3, "aniClickOut", false);
        }
    }
    void OnTriggerExit01(Collider2D ball, ColliderMessage self)
    {
        // Any collider leaving this trigger clears the flag raised by a portal 2 teleport, not
        // only the ball that was sent.
        if (isOutCollider_02)
        {
            isOutCollider_02 = false;
            Rebound_01.enabled = true;
        }
    }
    void OnTriggerEnter02(Collider2D ball, ColliderMessage p2)
    {
        ColliderMessage colliderMsg = ball.gameObject.GetComponent<ColliderMessage>();

        if (!isOutCollider_01)
        {

            if (colliderMsg != null)
            {
                if (colliderMsg.mColliderType == ColliderMessage.ColliderType.PlayerBall)
                {
                    colliderMsg.transform.position = Collider_01.transform.position;
                    vec_Velocity = colliderMsg.gameObject.GetComponent<Rigidbody2D>().velocity;
                    colliderMsg.gameObject.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
                    Graphic_Portal_02.AnimationState.SetAnimation(3, "aniClickIn", false);
                    isOutCollider_02 = true;
                    Rebound_01.enabled = false;
                }
                else if (colliderMsg.mColliderType == ColliderMessage.ColliderType.GravitySolid)
                {
                    Destroy(ball.transform.parent.gameObject);
                }
            }
            else if (ball.name == "cc2d")
            {
                Destroy(ball.transform.parent.gameObject);
            }
        }
        else if (colliderMsg != null)
        {
            // Mirror of portal 1's exit branch: the stored speed is applied along Portal_02's
            // local right axis.
            colliderMsg.gameObject.GetComponent<Rigidbody2D>().velocity = Portal_02.transform.right * vec_Velocity.magnitude;
            Graphic_Portal_02.AnimationState.SetAnimation(3, "aniClickOut", false);
        }
    }
    void OnTriggerExit02(Collider2D ball, ColliderMessage p2)
    {
        if (isOutCollider_01)
        {
            isOutCollider_01 = false;
            Rebound_02.enabled = true;
        }
    }
    #endregion
}
