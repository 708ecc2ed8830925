// Stand-in for the Unity engine: GameObject (components, activation, hierarchy lookups, messages).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> mComponents = new List<Component>();
        [NonSerialized] internal Transform mTransform;
        [NonSerialized] internal bool mActive = true, mScene;

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject(string name, params Type[] components)
        {
            mName = name;
            mScene = true;
            Attach(new Transform());
            Player.sRoots.Add(mTransform);
            foreach (Type t in components) AddComponent(t);
        }

        // A detached object: a prefab template or a clone being built.
        internal GameObject(string name, Transform transform)
        {
            mName = name;
            if (transform != null) Attach(transform);
        }

        internal void Attach(Component c)
        {
            c.mGameObject = this;
            mComponents.Add(c);
            if (c is Transform t) mTransform = t;
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return mTransform; } }
        public bool activeSelf { get { return mActive; } }

        public bool activeInHierarchy
        {
            get { return mActive && (mTransform.mParent == null ? mScene : mTransform.mParent.mGameObject.activeInHierarchy); }
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public void SetActive(bool value)
        {
            if (mActive == value) return;
            bool was = activeInHierarchy;
            mActive = value;
            Player.Activation(this, was);
        }

        #region components
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform) && !(mTransform is RectTransform)) return mTransform.ToRect();
            for (Type t = componentType; t != typeof(Component); t = t.BaseType)
                if (t.IsDefined(typeof(DisallowMultipleComponent), false) && GetComponent(t) != null)
                {
                    Debug.LogError("Can't add component '" + componentType.Name + "' to " + mName + " because such a component is already added to the game object!");
                    return null;
                }
            foreach (RequireComponent r in componentType.GetCustomAttributes<RequireComponent>(true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            Component c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            if (c is MonoBehaviour mb && activeInHierarchy) mb.Wake();
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in mComponents)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>() { return Collect<T>(false, true).ToArray(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Collect<T>(true, includeInactive).ToArray(); }

        public T GetComponentInParent<T>()
        {
            for (Transform t = mTransform; t != null; t = t.mParent)
                if (t.mGameObject.activeInHierarchy && t.mGameObject.GetComponent(typeof(T)) is T found) return found;
            return default(T);
        }

        List<T> Collect<T>(bool children, bool includeInactive)
        {
            List<T> l = new List<T>();
            foreach (GameObject go in children ? Tree() : new List<GameObject> { this })
                if (includeInactive || go.ActiveFrom(this))
                    foreach (Component c in go.mComponents)
                        if (c is T t) l.Add(t);
            return l;
        }

        bool ActiveFrom(GameObject top)
        {
            for (GameObject g = this; ; g = g.mTransform.mParent.mGameObject)
            {
                if (!g.mActive) return false;
                if (g == top) return true;
            }
        }

        // This object and everything below it, depth first.
        internal List<GameObject> Tree(List<GameObject> l = null)
        {
            l = l ?? new List<GameObject>();
            l.Add(this);
            foreach (Transform c in mTransform.mChildren) c.mGameObject.Tree(l);
            return l;
        }
        #endregion

        #region messages
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            if (activeInHierarchy)
                foreach (Component c in mComponents.ToArray())
                    if (c is MonoBehaviour mb && !mb.mDestroyed)
                        received |= Messages.Send(mb, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        #endregion

        /// <summary>
        /// The name is compared whole in this stub, so a name containing '/' never matches, unlike
        /// Unity's GameObject.Find, which reads it as a path down the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Player.ActiveObjects())
                if (go.mName == name) return go;
            return null;
        }
    }
}
