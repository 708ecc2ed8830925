// Stand-in for the Unity engine: Animator playing clips by time and sending their AnimationEvents.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
        public string stringParameter { get; set; }
    }

    public sealed class AnimationClip : Object
    {
        internal float mLength;
        internal List<AnimationEvent> mEvents = new List<AnimationEvent>();

        public float length { get { return mLength; } }

        public void AddEvent(AnimationEvent evt) { mEvents.Add(evt); }
    }

    public class RuntimeAnimatorController : Object
    {
        internal AnimationClip[] mClips = new AnimationClip[0];

        public AnimationClip[] animationClips { get { return mClips; } }

        // The layout form "name:length,...": one state a clip, named after it.
        internal static RuntimeAnimatorController Parse(string name, string clips)
        {
            RuntimeAnimatorController c = new RuntimeAnimatorController { mName = name };
            c.mClips = Array.ConvertAll(clips.Split(','), s =>
            {
                string[] p = s.Split(':');
                return new AnimationClip { mName = p[0], mLength = float.Parse(p[1], CultureInfo.InvariantCulture) };
            });
            return c;
        }
    }

    // No clip is replaced here, so the controller's clips are the original ones.
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public AnimationClip this[string name]
        {
            get { return Array.Find(runtimeAnimatorController.animationClips, x => x.name == name); }
        }
    }

    public class Animator : Behaviour
    {
        AnimationClip mClip;
        float mTime;
        bool mFresh;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        // A state is named after its clip; playing the state that plays already does not restart it.
        public void Play(string stateName)
        {
            if (runtimeAnimatorController == null)
            {
                Debug.LogWarning("Animator is not playing an AnimatorController");
                return;
            }
            AnimationClip clip = Array.Find(runtimeAnimatorController.animationClips, c => c.name == stateName);
            if (clip == null)
            {
                Debug.LogWarning("Animator.GotoState: State could not be found");
                return;
            }
            if (clip == mClip) return;
            mClip = clip;
            mTime = 0f;
            mFresh = true;
        }

        // Advances the clip; it stops at its end. Events between the last time and now go to this object.
        internal void Tick(float dt)
        {
            if (mClip == null) return;
            float prev = mTime, now = Math.Min(mTime + dt, mClip.length);
            bool fresh = mFresh;
            mTime = now;
            mFresh = false;
            foreach (AnimationEvent e in mClip.mEvents.ToArray())
                if ((fresh ? e.time >= prev : e.time > prev) && e.time <= now) Fire(e);
        }

        // The receivers here take the AnimationEvent itself or nothing.
        void Fire(AnimationEvent e)
        {
            bool received = false;
            foreach (Component c in gameObject.mComponents.ToArray())
                if (c is MonoBehaviour mb) received |= Messages.Send(mb, e.functionName, e);
            if (!received) Debug.LogError("AnimationEvent '" + e.functionName + "' on animation '" + mClip.name + "' has no receiver!");
        }
    }
}
