// Stand-in for the Unity engine: UnityEngine.UI (graphics as data, selectables, scroll rect, mesh helper).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
        public Vector2 uv0;
    }

    public class VertexHelper
    {
        List<Vector3> mPositions = new List<Vector3>();
        List<Color32> mColors = new List<Color32>();
        List<Vector2> mUv0s = new List<Vector2>();
        List<int> mIndices = new List<int>();

        public int currentVertCount { get { return mPositions.Count; } }
        public int currentIndexCount { get { return mIndices.Count; } }

        public void Clear()
        {
            mPositions.Clear();
            mColors.Clear();
            mUv0s.Clear();
            mIndices.Clear();
        }

        public void AddVert(Vector3 position, Color32 color, Vector2 uv0)
        {
            mPositions.Add(position);
            mColors.Add(color);
            mUv0s.Add(uv0);
        }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            mIndices.Add(idx0);
            mIndices.Add(idx1);
            mIndices.Add(idx2);
        }

        public void PopulateUIVertex(ref UIVertex vertex, int i)
        {
            vertex.position = mPositions[i];
            vertex.color = mColors[i];
            vertex.uv0 = mUv0s[i];
        }
    }

    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        static Material sDefaultMaterial;
        Color mColor = Color.white;
        Material mMaterial;
        [NonSerialized] internal VertexHelper mMesh;

        public static Material defaultGraphicMaterial { get { return sDefaultMaterial ?? (sDefaultMaterial = new Material(Shader.Find("UI/Default"))); } }

        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        public virtual bool raycastTarget { get; set; } = true;
        public virtual Color color { get { return mColor; } set { mColor = value; SetVerticesDirty(); } }
        public virtual Material material { get { return mMaterial ?? defaultGraphicMaterial; } set { mMaterial = value; SetMaterialDirty(); } }
        public virtual Texture mainTexture { get { return Texture2D.whiteTexture; } }

        protected override void OnEnable() { SetAllDirty(); }

        public virtual void SetAllDirty()
        {
            SetMaterialDirty();
            SetVerticesDirty();
        }

        public virtual void SetVerticesDirty()
        {
            if (!Player.sDirty.Contains(this)) Player.sDirty.Add(this);
        }

        // Materials are data: nothing to rebuild for them.
        public virtual void SetMaterialDirty() { }

        internal void Rebuild()
        {
            mMesh = new VertexHelper();
            OnPopulateMesh(mMesh);
        }

        // A quad over the rect, in the graphic's color.
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = rectTransform.rect;
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), color, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(r.xMin, r.yMax), color, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMax), color, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMin), color, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        Sprite mSprite;

        public Sprite sprite { get { return mSprite; } set { mSprite = value; SetAllDirty(); } }
        public override Texture mainTexture { get { return mSprite != null ? mSprite.texture : Texture2D.whiteTexture; } }

        public virtual void SetNativeSize()
        {
            if (mSprite != null) rectTransform.sizeDelta = mSprite.rect.size;
        }
    }

    public class RawImage : MaskableGraphic
    {
        Texture mTexture;
        Rect mUVRect = new Rect(0f, 0f, 1f, 1f);

        public Texture texture { get { return mTexture; } set { mTexture = value; SetMaterialDirty(); } }
        public Rect uvRect { get { return mUVRect; } set { mUVRect = value; SetVerticesDirty(); } }
        public override Texture mainTexture { get { return mTexture ?? Texture2D.whiteTexture; } }
    }

    public class Text : MaskableGraphic
    {
        string mText = "";

        public virtual string text { get { return mText; } set { mText = value ?? ""; SetVerticesDirty(); } }
    }

    [DisallowMultipleComponent]
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        ButtonClickedEvent mOnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return mOnClick; } set { mOnClick = value; } }
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }
        public class OnChangeEvent : UnityEvent<string> { }

        string mText = "";
        SubmitEvent mOnEndEdit = new SubmitEvent();
        OnChangeEvent mOnValueChanged = new OnChangeEvent();

        public SubmitEvent onEndEdit { get { return mOnEndEdit; } set { mOnEndEdit = value; } }
        public OnChangeEvent onValueChanged { get { return mOnValueChanged; } set { mOnValueChanged = value; } }

        // Setting the text raises onValueChanged when it changes, as in Unity.
        public string text
        {
            get { return mText; }
            set
            {
                if (mText == (value ?? "")) return;
                mText = value ?? "";
                mOnValueChanged.Invoke(mText);
            }
        }

        public void SetTextWithoutNotify(string input) { mText = input ?? ""; }
    }

    // Content and viewport rects are centred; the position is where the viewport's bottom sits on the content.
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;

        RectTransform View { get { return viewport != null ? viewport : (RectTransform)transform; } }

        public float verticalNormalizedPosition
        {
            get
            {
                float hidden = content.sizeDelta.y - View.sizeDelta.y;
                float below = -View.sizeDelta.y / 2f - (content.anchoredPosition.y - content.sizeDelta.y / 2f);
                return hidden <= 0f ? (below > 0f ? 1f : 0f) : below / hidden;
            }
            set
            {
                float hidden = content.sizeDelta.y - View.sizeDelta.y;
                content.anchoredPosition = new Vector2(content.anchoredPosition.x, -View.sizeDelta.y / 2f + content.sizeDelta.y / 2f - value * hidden);
            }
        }
    }

    public abstract class BaseRaycaster : UIBehaviour { }

    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster { }
}
