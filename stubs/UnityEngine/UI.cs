// Stand-in for the Unity engine: UnityEngine.UI (graphics as data, button, input field, scroll rect, mesh helper).
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        List<Vector3> mPositions = new List<Vector3>();
        List<Color32> mColors = new List<Color32>();
        List<Vector2> mUv0s = new List<Vector2>();
        List<int> mIndices = new List<int>();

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
    }

    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        static Material sDefaultMaterial;
        Color mColor = Color.white;
        Material mMaterial;

        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        public bool raycastTarget { get; set; } = true;
        public Color color { get { return mColor; } set { mColor = value; SetVerticesDirty(); } }
        // Without one of its own, a graphic uses the shared default material.
        public Material material { get { return mMaterial ?? (sDefaultMaterial ??= new Material(Shader.Find("UI/Default"))); } set { mMaterial = value; } }
        public virtual Texture mainTexture { get { return Texture2D.whiteTexture; } }

        void OnEnable() { SetVerticesDirty(); }

        public void SetVerticesDirty()
        {
            if (!Player.sDirty.Contains(this)) Player.sDirty.Add(this);
        }

        // Materials are data: nothing to rebuild for them.
        public void SetMaterialDirty() { }

        internal void Rebuild()
        {
            OnPopulateMesh(new VertexHelper());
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

    /// <summary>
    /// In this stub Image draws only the plain coloured quad of Graphic and its mainTexture stays
    /// the white texture, while Unity's Image draws its sprite and reports the sprite's texture.
    /// </summary>
    public class Image : MaskableGraphic
    {
        Sprite mSprite;

        public Sprite sprite { get { return mSprite; } set { mSprite = value; SetVerticesDirty(); } }

        public void SetNativeSize()
        {
            if (mSprite != null) rectTransform.sizeDelta = mSprite.rect.size;
        }
    }

    public class RawImage : MaskableGraphic
    {
        Texture mTexture;
        Rect mUVRect = new Rect(0f, 0f, 1f, 1f);

        /// <summary>
        /// Setting the texture here neither marks anything dirty nor changes mainTexture, which
        /// Unity's RawImage returns as its texture.
        /// </summary>
        public Texture texture { get { return mTexture; } set { mTexture = value; } }
        public Rect uvRect { get { return mUVRect; } set { mUVRect = value; SetVerticesDirty(); } }
    }

    /// <summary>
    /// Text meshes as a single quad over its rect in this stub, not as glyphs as Unity's Text does.
    /// </summary>
    public class Text : MaskableGraphic
    {
        string mText = "";

        public string text { get { return mText; } set { mText = value ?? ""; SetVerticesDirty(); } }
    }

    [DisallowMultipleComponent]
    public class Button : UIBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        public bool interactable { get; set; } = true;

        ButtonClickedEvent mOnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return mOnClick; } }
    }

    public class InputField : UIBehaviour
    {
        public class SubmitEvent : UnityEvent<string> { }

        string mText = "";
        SubmitEvent mOnEndEdit = new SubmitEvent();

        public SubmitEvent onEndEdit { get { return mOnEndEdit; } }
        public string text { get { return mText; } set { mText = value ?? ""; } }
    }

    // Vertical and clamped: a drag moves the content's y with the pointer, within the viewport (the scroll rect itself).
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content;
        Vector2 mPointerStart, mContentStart;

        public void OnBeginDrag(PointerEventData eventData)
        {
            mPointerStart = eventData.position;
            mContentStart = content.anchoredPosition;
        }

        public void OnDrag(PointerEventData eventData)
        {
            Rect view = ((RectTransform)transform).rect, r = content.rect;
            float top = view.yMax - r.yMax;
            float y = Mathf.Clamp(mContentStart.y + eventData.position.y - mPointerStart.y, top, Mathf.Max(top, view.yMin - r.yMin));
            content.anchoredPosition = new Vector2(mContentStart.x, y);
        }

        public void OnEndDrag(PointerEventData eventData) { }
    }

    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : UIBehaviour { }
}
