// Stand-in for the Unity engine: Animator playing clips by time and sending their AnimationEvents.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public string stringParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
    }

    public sealed class AnimationClip : Object
    {
        internal float mLength;
        List<AnimationEvent> mEvents = new List<AnimationEvent>();

        public float length { get { return mLength; } }

        public AnimationEvent[] events
        {
            get { return mEvents.ToArray(); }
            set { mEvents = new List<AnimationEvent>(value); }
        }

        public void AddEvent(AnimationEvent evt) { mEvents.Add(evt); }
    }

    public class RuntimeAnimatorController : Object
    {
        internal AnimationClip[] mClips = new AnimationClip[0];

        public virtual AnimationClip[] animationClips { get { return mClips; } }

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

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        Dictionary<string, AnimationClip> mOverrides = new Dictionary<string, AnimationClip>();

        public AnimatorOverrideController() { }
        public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public AnimationClip this[string name]
        {
            get
            {
                if (mOverrides.TryGetValue(name, out AnimationClip c)) return c;
                return Array.Find(runtimeAnimatorController.animationClips, x => x.name == name);
            }
            set { mOverrides[name] = value; }
        }

        public override AnimationClip[] animationClips
        {
            get { return Array.ConvertAll(runtimeAnimatorController.animationClips, c => this[c.name]); }
        }
    }

    public class Animator : Behaviour
    {
        AnimationClip mClip;
        float mTime;
        bool mFresh;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        // A state is named after its clip; an override controller plays its replacement clip.
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (runtimeAnimatorController == null)
            {
                Debug.LogWarning("Animator is not playing an AnimatorController");
                return;
            }
            int i = Array.FindIndex(Original(runtimeAnimatorController).animationClips, c => c.name == stateName);
            if (i < 0)
            {
                Debug.LogWarning("Animator.GotoState: State could not be found");
                return;
            }
            AnimationClip clip = runtimeAnimatorController.animationClips[i];
            if (clip == mClip && float.IsNegativeInfinity(normalizedTime)) return;
            mClip = clip;
            mTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * clip.length;
            mFresh = true;
        }

        static RuntimeAnimatorController Original(RuntimeAnimatorController c)
        {
            return c is AnimatorOverrideController o ? Original(o.runtimeAnimatorController) : c;
        }

        // Advances the clip; it stops at its end. Events between the last time and now go to this object.
        internal void Tick(float dt)
        {
            if (mClip == null) return;
            float prev = mTime, now = Math.Min(mTime + dt, mClip.length);
            bool fresh = mFresh;
            mTime = now;
            mFresh = false;
            foreach (AnimationEvent e in mClip.events)
                if ((fresh ? e.time >= prev : e.time > prev) && e.time <= now) Fire(e);
        }

        void Fire(AnimationEvent e)
        {
            bool received = false;
            foreach (Component c in gameObject.mComponents.ToArray())
            {
                if (!(c is MonoBehaviour mb)) continue;
                MethodInfo m = Messages.Find(mb.GetType(), e.functionName);
                if (m == null) continue;
                received = true;
                ParameterInfo[] ps = m.GetParameters();
                Type t = ps.Length == 0 ? null : ps[0].ParameterType;
                object arg = t == null ? null : t == typeof(float) ? e.floatParameter : t == typeof(int) ? e.intParameter
                    : t == typeof(string) ? e.stringParameter : t == typeof(AnimationEvent) ? e : (object)e.objectReferenceParameter;
                Messages.Send(mb, e.functionName, arg);
            }
            if (!received) Debug.LogError("AnimationEvent '" + e.functionName + "' on animation '" + mClip.name + "' has no receiver!");
        }
    }
}
