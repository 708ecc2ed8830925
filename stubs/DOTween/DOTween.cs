// Stand-in for DOTween (DG.Tweening): float, rotation and local-y tweens with delay, ease and OnComplete, run each
// frame of the Unity stand-in's loop (Player.OnFrame, Time.deltaTime); start values are read when a tween starts.
// As in safe mode, a tween whose target has been destroyed is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { InOutSine, OutQuad, OutQuart }

    public class Tween
    {
        static readonly List<Tween> sTweens = new List<Tween>();
        public TweenCallback onComplete;
        internal float delay;
        internal Ease ease = Ease.OutQuad;
        readonly UnityEngine.Object target;
        float duration, elapsed;
        bool started;
        readonly Func<Action<float>> startup;
        Action<float> apply;

        static Tween() { Player.OnFrame += Tick; }

        // startup reads the start values and returns the setter taking the eased progress 0..1.
        internal Tween(float duration, Func<Action<float>> startup, UnityEngine.Object target = null)
        {
            this.duration = duration;
            this.startup = startup;
            this.target = target;
            sTweens.Add(this);
        }

        static void Tick()
        {
            foreach (Tween t in sTweens.ToArray())
            {
                if (!sTweens.Contains(t)) continue;
                if ((object)t.target != null && t.target == null) { sTweens.Remove(t); continue; }
                t.elapsed += Time.deltaTime;
                if (t.elapsed >= t.delay) t.Goto(t.elapsed - t.delay);
            }
        }

        void Goto(float time)
        {
            if (!started) { started = true; apply = startup(); }
            float p = time >= duration ? 1 : time / duration;
            apply(Evaluate(ease, p));
            if (p < 1) return;
            sTweens.Remove(this);
            onComplete?.Invoke();
        }

        static float Evaluate(Ease e, float t)
        {
            switch (e)
            {
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1);
                case Ease.OutQuart: return 1 - (1 - t) * (1 - t) * (1 - t) * (1 - t);
                default: return -t * (t - 2);
            }
        }

        internal static int KillAll()
        {
            int n = sTweens.Count;
            sTweens.Clear();
            return n;
        }
    }

    public static class DOTween
    {
        public static Tween To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new Tween(duration, () => { float a = getter(); return p => setter(a + (endValue - a) * p); });
        }

        /// <summary>
        /// complete is ignored here: every tween is dropped where it stands and no OnComplete runs,
        /// while DOTween's KillAll(true) first completes the tweens and then kills them.
        /// </summary>
        public static int KillAll(bool complete = false) { return Tween.KillAll(); }
    }

    public static class TweenExtensions
    {
        public static Tween DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return new Tween(duration, () =>
            {
                // RotateMode.Fast: each axis turns the short way.
                Vector3 a = target.eulerAngles;
                float x = Shortest(endValue.x - a.x), y = Shortest(endValue.y - a.y), z = Shortest(endValue.z - a.z);
                return p => target.eulerAngles = new Vector3(a.x + x * p, a.y + y * p, a.z + z * p);
            }, target);
        }

        static float Shortest(float d)
        {
            d %= 360;
            return d > 180 ? d - 360 : d < -180 ? d + 360 : d;
        }

        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return new Tween(duration, () =>
            {
                float a = target.localPosition.y;
                return p => { Vector3 v = target.localPosition; target.localPosition = new Vector3(v.x, a + (endValue - a) * p, v.z); };
            }, target);
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }
}
