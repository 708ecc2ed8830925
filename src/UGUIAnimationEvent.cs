using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Adds events to the clips of this object's Animator and runs a callback when one fires. Every
/// event calls OnAnimatorEvent, which finds the callback by the event's name in stringParameter.
/// </summary>
public class UGUIAnimationEvent : MonoBehaviour
{
    public enum TimeAdd
    {
        /// <summary>time is a fraction of the clip's length.</summary>
        Percent,
    }

    Dictionary<string, ED_Void> mDic_Event = new Dictionary<string, ED_Void>();

    public void AddAnimatorEvent(string clip, string eventName, ED_Void callback, float time, TimeAdd mode)
    {
        AnimationClip animationClip = Array.Find(GetComponent<Animator>().runtimeAnimatorController.animationClips, (c) => c.name == clip);
        AnimationEvent evt = new AnimationEvent();
        evt.functionName = "OnAnimatorEvent";
        evt.stringParameter = eventName;
        evt.time = time * animationClip.length;
        animationClip.AddEvent(evt);
        mDic_Event[eventName] = callback;
    }

    void OnAnimatorEvent(AnimationEvent evt)
    {
        mDic_Event[evt.stringParameter]();
    }
}
