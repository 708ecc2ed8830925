// Stand-in for the Unity engine: Transform and RectTransform (hierarchy, local/world placement).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    [DisallowMultipleComponent]
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform mParent;
        [NonSerialized] internal List<Transform> mChildren = new List<Transform>();
        Vector3 mLocalPosition;
        Quaternion mLocalRotation = Quaternion.identity;
        Vector3 mLocalScale = Vector3.one;
        Vector3? mEuler; // the euler angles last written, as Unity keeps them for localEulerAngles

        #region hierarchy
        /// <summary>
        /// Unlike Unity, where parent can also be assigned, this stub gives parent no setter, so
        /// reparenting goes through SetParent.
        /// </summary>
        public Transform parent { get { return mParent; } }
        public int childCount { get { return mChildren.Count; } }
        public Transform GetChild(int index) { return mChildren[index]; }
        /// <summary>
        /// Enumerates a copy of the child list taken when the loop starts, so children moved or
        /// added during a foreach are not seen; Unity's enumerator reads the live children by
        /// index.
        /// </summary>
        public IEnumerator GetEnumerator() { return mChildren.ToArray().GetEnumerator(); }

        public Transform root
        {
            get { Transform t = this; while (t.mParent != null) t = t.mParent; return t; }
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.mChildren.Find(c => c.mGameObject.mName == part);
                if (t == null) return null;
            }
            return t;
        }

        List<Transform> Siblings { get { return mParent != null ? mParent.mChildren : mGameObject.mScene ? Player.sRoots : new List<Transform> { this }; } }
        public void SetAsFirstSibling()
        {
            List<Transform> l = Siblings;
            l.Remove(this);
            l.Insert(0, this);
        }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            GameObject go = mGameObject;
            bool was = go.activeInHierarchy, inScene = root.mGameObject.mScene;
            Vector3 p = position, s = lossyScale;
            Quaternion r = rotation;
            if (mParent != null) mParent.mChildren.Remove(this);
            else Player.sRoots.Remove(this);
            mParent = parent;
            if (parent != null) parent.mChildren.Add(this);
            else if (go.mScene = inScene) Player.sRoots.Add(this);
            if (worldPositionStays)
            {
                position = p;
                rotation = r;
                Vector3 ps = parent != null ? parent.lossyScale : Vector3.one;
                localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
            }
            Player.Activation(go, was);
        }

        // AddComponent<RectTransform> replaces the plain Transform, as in Unity.
        internal RectTransform ToRect()
        {
            RectTransform rt = new RectTransform { mParent = mParent, mChildren = mChildren, mLocalPosition = mLocalPosition, mLocalRotation = mLocalRotation, mLocalScale = mLocalScale, mEuler = mEuler };
            foreach (Transform c in mChildren) c.mParent = rt;
            List<Transform> l = Siblings;
            int i = l.IndexOf(this);
            if (i >= 0) l[i] = rt;
            GameObject go = mGameObject;
            go.mComponents[go.mComponents.IndexOf(this)] = rt;
            rt.mGameObject = go;
            go.mTransform = rt;
            mDestroyed = true;
            return rt;
        }
        #endregion

        #region placement
        public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
        public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }
        public Quaternion localRotation { get { return mLocalRotation; } set { mLocalRotation = value; mEuler = null; } }

        public Vector3 localEulerAngles
        {
            get { return mEuler ?? mLocalRotation.eulerAngles; }
            set
            {
                mLocalRotation = Quaternion.Euler(value);
                mEuler = new Vector3(Mathf.Repeat(value.x, 360f), Mathf.Repeat(value.y, 360f), Mathf.Repeat(value.z, 360f));
            }
        }

        public Vector3 position
        {
            get { return mParent != null ? mParent.TransformPoint(mLocalPosition) : mLocalPosition; }
            set { mLocalPosition = mParent != null ? mParent.InverseTransformPoint(value) : value; }
        }

        public Quaternion rotation
        {
            get { return mParent != null ? mParent.rotation * mLocalRotation : mLocalRotation; }
            set { localRotation = mParent != null ? Quaternion.Inverse(mParent.rotation) * value : value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 lossyScale
        {
            get { return mParent != null ? Vector3.Scale(mParent.lossyScale, mLocalScale) : mLocalScale; }
        }

        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 v = mLocalPosition + mLocalRotation * Vector3.Scale(mLocalScale, position);
            return mParent != null ? mParent.TransformPoint(v) : v;
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(mLocalRotation) * ((mParent != null ? mParent.InverseTransformPoint(position) : position) - mLocalPosition);
            return new Vector3(v.x / mLocalScale.x, v.y / mLocalScale.y, v.z / mLocalScale.z);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            if (mEuler is Vector3 e && e.x == 0f && e.y == 0f && xAngle == 0f && yAngle == 0f)
                localEulerAngles = new Vector3(0f, 0f, e.z + zAngle);
            else
                localRotation = mLocalRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }
        #endregion
    }

    // The pivot is centred and the anchors lie symmetric about the parent's centre (centred, or stretched over the
    // whole parent): anchoredPosition is localPosition x/y and rect is centred on it, as large as the parent's rect
    // over the anchors' span plus sizeDelta.
    public class RectTransform : Transform
    {
        Vector2 mSizeDelta = new Vector2(100f, 100f);

        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta
        {
            get { return mSizeDelta; }
            set
            {
                mSizeDelta = value;
                foreach (Component c in mGameObject.mComponents)
                    if (c is UI.Graphic g) g.SetVerticesDirty();
            }
        }

        public Rect rect
        {
            get
            {
                Vector2 span = parent is RectTransform p ? new Vector2(p.rect.width * (anchorMax.x - anchorMin.x), p.rect.height * (anchorMax.y - anchorMin.y)) : Vector2.zero;
                Vector2 size = mSizeDelta + span;
                return new Rect(-size.x / 2f, -size.y / 2f, size.x, size.y);
            }
        }
    }

    public static class RectTransformUtility
    {
        // Screen space is Canvas space here, so the camera is not needed.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }
}
