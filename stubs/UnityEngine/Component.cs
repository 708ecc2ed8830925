// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour and the reflective message calls.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject mGameObject;

        public GameObject gameObject { get { return mGameObject; } }
        public Transform transform { get { return mGameObject.mTransform; } }

        public bool CompareTag(string tag) { return mGameObject.CompareTag(tag); }
        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return mGameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return mGameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value) return;
                mEnabled = value;
                if (this is MonoBehaviour mb)
                {
                    if (value && mGameObject.activeInHierarchy) mb.Wake();
                    else if (!value) mb.Sleep();
                }
            }
        }

        public bool isActiveAndEnabled { get { return mEnabled && mGameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        // mOn: OnEnable has run and OnDisable has not since; such a behaviour gets Start and the updates.
        [NonSerialized] internal bool mAwoken, mOn, mStarted;

        internal void Wake()
        {
            if (!mAwoken)
            {
                mAwoken = true;
                Messages.Send(this, "Awake");
            }
            if (!mOn && enabled && !mDestroyed && mGameObject.activeInHierarchy)
            {
                mOn = true;
                Messages.Send(this, "OnEnable");
            }
        }

        internal void Sleep()
        {
            if (!mOn) return;
            mOn = false;
            Messages.Send(this, "OnDisable");
        }

        public void Invoke(string methodName, float time) { Player.sInvokes.Add(new Player.Invocation(this, methodName, Time.time + time)); }
        public bool IsInvoking(string methodName) { return Player.sInvokes.Exists(i => i.target == this && i.name == methodName); }
    }

    // Unity finds message methods by name at any access level; the most-derived declaration wins, no chaining.
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> sCache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            if (sCache.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (m.Name == name && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length == 0)) found = m;
            return sCache[(type, name)] = found;
        }

        internal static bool Send(MonoBehaviour target, string name, object arg = null)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null) return false;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
            // An exception thrown by the called method propagates to the caller here, so it also
            // stops whatever was running the message, such as an activation or a frame; Unity logs
            // exceptions from its event functions and carries on.
            m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            return true;
        }
    }
}
