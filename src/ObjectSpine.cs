/*
 * Loads the Spine character prefab of the template named by the JSON "path", places it and a
 * target marker, and hooks two events onto the "animation2" clip. GameSucceed plays that clip once
 * and raises Event_BallWin. The clip's events show the victory effect and then call
 * SpineTweenOver, which raises Event_SpineTweenOver 0.8 seconds later, one time only.
 */
using System;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ObjectSpine : EffectWidget
{
    public JsonData Json_LineData;
    public ED_Void Event_SpineTweenOver;
    public ED_1Param<ObjectSpine> Event_BallWin;
    public Collider2D mGadian;

    SpineTemplate mSpineTemplate;
    Image Icon_ball;
    RectTransform Sp_Target;
    ColliderMessage sColliderMessage;
    Animator An_Animator;

    /// <summary>
    /// When true, GameSucceed still raises Event_BallWin but plays no animation.
    /// </summary>
    public bool mIsDien = false;
    bool mIsWin = false;
    protected override void SuperOnAwake()
    {
        base.SuperOnAwake();
        Icon_ball = WJUtils.FindComponent<Image>(gameObject, "Icon_ball");
        Sp_Target = WJUtils.FindComponent<RectTransform>(gameObject, "sp_target");
    }

    protected override void SuperOnStart()
    {
        base.SuperOnStart();
        LoadJson(Json_LineData);
    }

    private void LoadJson(JsonData Json_LineData)
    {
        string path = Json_LineData["path"].ToString();
        mSpineTemplate = SpineTemplate.Tem(path);
        // An unknown template logs the error and returns, so the prefab, the target marker and the
        // animation events are never set up.
        if (mSpineTemplate == null)
        {
            Debug.LogError("配置错误");
            return;
        }
        string[] sLinePos = Json_LineData["linepos"].ToString().Split('|');

        // SpinePath is used as both folder and file name, so a SpinePath of "x" loads "Spine/x/x".
        GameObject obj = Common.InstantiateDump("Spine/" + mSpineTemplate.SpinePath + "/" + mSpineTemplate.SpinePath, gameObject);
        obj.transform.localPosition = new Vector3(float.Parse(sLinePos[0]), float.Parse(sLinePos[1]), 0);
        obj.transform.localScale = new Vector3(50, 50, 1);

        An_Animator = obj.GetComponent<Animator>();

        mGadian = WJUtils.FindComponent<Collider2D>(gameObject, "guadian");

        string[] mTarget_pos = Json_LineData["target_pos"].ToString().Split('|');
        float mTarget_rot = float.Parse(Json_LineData["target_rot"].ToString());

        Sp_Target.anchoredPosition = new Vector2(float.Parse(mTarget_pos[0]), float.Parse(mTarget_pos[1]));
        Sp_Target.localEulerAngles = new Vector3(0, 0, mTarget_rot);
        Sp_Target.gameObject.SetActive(true);

        UGUIAnimationEvent sEvent = obj.GetComponent<UGUIAnimationEvent>();
        // Both events use the Percent time mode: PlayVictoryEffect at the template's DizzinessTime
        // and SpineTweenOver at a value of 1.
        sEvent.AddAnimatorEvent("animation2", "PlayVictoryEffect", PlayVictoryEffect, mSpineTemplate.DizzinessTime, UGUIAnimationEvent.TimeAdd.Percent);
        sEvent.AddAnimatorEvent("animation2", "SpineTweenOver", SpineTweenOver, 1, UGUIAnimationEvent.TimeAdd.Percent);
    }

    //游戏胜利
    public void GameSucceed()
    {
        // mIsWin is set only on the animated path, so while mIsDien is true every call raises
        // Event_BallWin again.
        if (mIsWin)
            return;

        if (Event_BallWin != null)
            Event_BallWin(this);

        if (mIsDien)
            return;

        mIsWin = true;
        An_Animator.Play("animation2");
        Common.PlaySoundEffect("SFX:hit");
    }

    //根据模板播放完成时的特效
    void PlayVictoryEffect()
    {
        // When EffectType is true, the template's effect prefab is spawned under the child
        // "effect" with a reset transform; when false, nothing is shown.
        if (mSpineTemplate.EffectType)       //直接序列帧
        {
            GameObject mTarget = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "effect");
            GameObject lis_effect = Common.InstantiateDump(mSpineTemplate.EffectName, mTarget);
            lis_effect.transform.localPosition = Vector3.zero;
            lis_effect.transform.localEulerAngles = Vector3.zero;
            lis_effect.transform.localScale = Vector3.one;
        }
    }

    public void SpineTweenOver()
    {
        // The IsInvoking check means repeated triggers within the 0.8 s wait schedule only one
        // InvokTime.
        if (!IsInvoking("InvokTime"))
        {
            Invoke("InvokTime", 0.8f);     //此时现象有要求所以延迟0.8
        }
    }

    //延迟后通知动画播放结束
    void InvokTime()
    {
        if (Event_SpineTweenOver != null)
        {
            Event_SpineTweenOver();
            // Clearing the delegate makes listeners hear the finish only once.
            Event_SpineTweenOver = null;
        }
    }

    #region Debug_Test  
    /// <summary>
    /// Pressing "a" adds a SpineTweenOver event at the end of the controller's "animation2" clip
    /// through an override controller.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown("a"))
        {
            AnimatorOverrideController aoc = new AnimatorOverrideController();//新建一个动画重写器
            aoc.runtimeAnimatorController = An_Animator.runtimeAnimatorController;
            AnimationClip newClip = aoc["animation2"];//animation2是展开动画的名称
            AnimationEvent evt1 = new AnimationEvent();
            evt1.functionName = "SpineTweenOver";
            evt1.time = newClip.length;
            newClip.AddEvent(evt1);//把该段动画增加一个EVENT
        }
    }
    #endregion
}
