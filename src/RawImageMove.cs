using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scrolls the texture of the Graphic on this object: a RawImage through its uvRect, any other
/// Graphic through its material. The Graphic is looked up every frame, because solids swap their
/// draw component when the shape changes.
/// </summary>
public class RawImageMove : MonoBehaviour
{
    /// <summary>UV units per second along v.</summary>
    public float VerticalSpeed;
    public bool NeedMoveUV;
    /// <summary>The texture repeats once per unit of localScale, so stretching repeats the pattern.</summary>
    public bool NeedSelfAdaption;

    void Update()
    {
        Graphic graphic = GetComponent<Graphic>();
        RawImage raw = graphic as RawImage;
        float move = NeedMoveUV ? VerticalSpeed * Time.deltaTime : 0;
        if (raw != null)
        {
            Vector2 size = NeedSelfAdaption ? (Vector2)transform.localScale : raw.uvRect.size;
            raw.uvRect = new Rect(raw.uvRect.x, raw.uvRect.y + move, size.x, size.y);
        }
        else
        {
            if (NeedSelfAdaption)
            {
                graphic.material.mainTextureScale = transform.localScale;
            }
            graphic.material.mainTextureOffset += new Vector2(0, move);
        }
    }
}
