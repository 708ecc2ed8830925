// Stand-in for the Unity engine: UnityEngine.Object (names, Instantiate, Destroy, Unity's "fake null").
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal string mName;
        [NonSerialized] internal bool mDestroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.mName : mName; }
            set { if (this is Component c) c.gameObject.mName = value; else mName = value; }
        }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override bool Equals(object other) { return base.Equals(other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = (object)x == null || x.mDestroyed, yn = (object)y == null || y.mDestroyed;
            return xn || yn ? xn && yn : ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return exists != null; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent); }

        public static void Destroy(Object obj)
        {
            if (obj != null) Player.sDestroys.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj != null) Player.DestroyNow(obj);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Player.ActiveObjects())
            {
                if (go is T g) found.Add(g);
                foreach (Component c in go.mComponents)
                    if (c is T t && (!(c is Behaviour b) || b.enabled)) found.Add(t);
            }
            return found.ToArray();
        }
    }
}
