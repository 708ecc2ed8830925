// Stand-in for the Unity engine: the player loop (not a Unity API: the host and the tests step it) and Time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Player
    {
        internal class Invocation
        {
            internal MonoBehaviour target;
            internal string name;
            internal float time;
            internal Invocation(MonoBehaviour target, string name, float time) { this.target = target; this.name = name; this.time = time; }
        }

        internal static List<Transform> sRoots = new List<Transform>();
        internal static List<Invocation> sInvokes = new List<Invocation>();
        internal static List<Object> sDestroys = new List<Object>();
        internal static List<UI.Graphic> sDirty = new List<UI.Graphic>();
        internal static int sFrame;

        // Raised every frame right after the Update pass.
        public static event Action OnFrame;

        // Runs frames of 1/60 s: Max(1, round(seconds * 60)) of them.
        public static void Step(float seconds)
        {
            for (int n = Math.Max(1, (int)Math.Round(seconds * 60f)); n > 0; n--) Frame();
        }

        // Empties the scene: objects, pending invokes, starts and destroys, time and keys.
        public static void Reset()
        {
            foreach (Transform root in sRoots)
                foreach (GameObject go in root.mGameObject.Tree())
                {
                    go.mDestroyed = true;
                    foreach (Component c in go.mComponents) c.mDestroyed = true;
                }
            sRoots.Clear();
            sInvokes.Clear();
            sDestroys.Clear();
            sDirty.Clear();
            sFrame = 0;
            Input.Clear();
            Resources.sCache.Clear();
        }

        static void Frame()
        {
            sFrame++;
            Input.NextFrame();
            List<Component> all = new List<Component>();
            foreach (GameObject go in ActiveObjects()) all.AddRange(go.mComponents);
            List<MonoBehaviour> mbs = all.FindAll(c => c is MonoBehaviour).ConvertAll(c => (MonoBehaviour)c);
            foreach (MonoBehaviour mb in mbs)
                if (mb.mOn && !mb.mStarted && !mb.mDestroyed)
                {
                    mb.mStarted = true;
                    Messages.Send(mb, "Start");
                }
            Pass(mbs, "FixedUpdate");
            Pass(mbs, "Update");
            OnFrame?.Invoke();
            foreach (Invocation i in sInvokes.FindAll(i => i.time <= Time.time + 1E-04f))
            {
                sInvokes.Remove(i);
                if (i.target.mDestroyed) continue;
                if (Messages.Find(i.target.GetType(), i.name) == null)
                    Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.name + " couldn't be called.");
                else Messages.Send(i.target, i.name);
            }
            foreach (Component c in all)
                if (c is Animator a && !a.mDestroyed && a.isActiveAndEnabled) a.Tick(Time.deltaTime);
            Pass(mbs, "LateUpdate");
            UI.Graphic[] dirty = sDirty.ToArray();
            sDirty.Clear();
            foreach (UI.Graphic g in dirty)
                if (!g.mDestroyed && g.isActiveAndEnabled) g.Rebuild();
            while (sDestroys.Count > 0)
            {
                Object o = sDestroys[0];
                sDestroys.RemoveAt(0);
                DestroyNow(o);
            }
            Input.Clear();
        }

        static void Pass(List<MonoBehaviour> mbs, string message)
        {
            foreach (MonoBehaviour mb in mbs)
                if (mb.mOn && mb.mStarted && !mb.mDestroyed) Messages.Send(mb, message);
        }

        internal static List<GameObject> ActiveObjects()
        {
            List<GameObject> l = new List<GameObject>();
            foreach (Transform root in sRoots.ToArray())
                foreach (GameObject go in root.mGameObject.Tree())
                    if (go.activeInHierarchy) l.Add(go);
            return l;
        }

        // Runs Awake/OnEnable or OnDisable below go after its activeInHierarchy may have changed from was.
        internal static void Activation(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now) return;
            foreach (GameObject g in go.Tree())
                if (!now || g.activeInHierarchy)
                    foreach (Component c in g.mComponents.ToArray())
                        if (c is MonoBehaviour mb && !mb.mDestroyed)
                        {
                            if (now) mb.Wake();
                            else mb.Sleep();
                        }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.mDestroyed) return;
            if (o is GameObject go)
            {
                List<GameObject> tree = go.Tree();
                foreach (GameObject g in tree)
                    foreach (Component c in g.mComponents.ToArray())
                        if (c is MonoBehaviour mb) mb.Sleep();
                foreach (GameObject g in tree)
                    foreach (Component c in g.mComponents.ToArray())
                        if (c is MonoBehaviour mb && mb.mAwoken) Messages.Send(mb, "OnDestroy");
                Transform t = go.mTransform;
                if (t.mParent != null) t.mParent.mChildren.Remove(t);
                else sRoots.Remove(t);
                foreach (GameObject g in tree)
                {
                    g.mDestroyed = true;
                    foreach (Component c in g.mComponents) c.mDestroyed = true;
                }
            }
            else if (o is Component c)
            {
                if (c is Transform)
                {
                    Debug.LogError("Destroying the transform component is not allowed.");
                    return;
                }
                if (c is MonoBehaviour mb)
                {
                    mb.Sleep();
                    if (mb.mAwoken) Messages.Send(mb, "OnDestroy");
                }
                c.mGameObject.mComponents.Remove(c);
                c.mDestroyed = true;
            }
            else o.mDestroyed = true;
        }
    }

    public static class Time
    {
        /// <summary>
        /// deltaTime and fixedDeltaTime are fixed at 1/60 s, and Player.Frame runs exactly one
        /// FixedUpdate per Update. In Unity, deltaTime is the measured frame time and
        /// fixedDeltaTime is a settable step that defaults to 0.02 s. So time here is simply the
        /// frame count over 60.
        /// </summary>
        public static float deltaTime { get { return 1f / 60f; } }
        public static float fixedDeltaTime { get { return 1f / 60f; } }
        public static float time { get { return Player.sFrame / 60f; } }
    }
}
