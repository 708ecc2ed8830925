/*
 * Draws the graphic as one triangle inside the unit square -0.5..0.5. The base corners map to the
 * bottom corners of the texture and the apex to its top centre. Texture tiling follows the
 * object's scale at one repeat per 330 units.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 基础图形绘制
/// </summary>
[ExecuteInEditMode]
public class TriangleImgaeDraw:ImageDrawBase
{
    public float size = 1;

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        Color32 color = this.color;
        vh.Clear();
        vh.AddVert(new Vector2(-0.5f, -0.5f), color, new Vector2(0f, 0f));
        vh.AddVert(new Vector2(0.5f, -0.5f), color, new Vector2(1f, 0f));
        vh.AddVert(new Vector2(0, 0.5f), color, new Vector2(0.5f, 1f));
        // Vertices are listed apex, right base, left base.
        vh.AddTriangle(2, 1, 0);

        // A localScale of (660, 330) gives a tiling of (2, 1), which keeps the texel size the same
        // however ObjectSolid scales the icon.
        material.mainTextureScale = new Vector2(transform.localScale.x / 330, transform.localScale.y / 330);
    }
}
