using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Draws a unit circle (diameter 1) as a fan of 36 segments, uv mapped from its 1 x 1 box.
/// </summary>
public class CircleImageDraw : ImageDrawBase
{
    const int sSegments = 36;

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        Color32 color = this.color;
        vh.Clear();
        vh.AddVert(Vector2.zero, color, new Vector2(0.5f, 0.5f));
        for (int a = 0; a < sSegments; a++)
        {
            float rad = a * 2 * Mathf.PI / sSegments;
            Vector2 pos = new Vector2(Mathf.Cos(rad), Mathf.Sin(rad)) * 0.5f;
            vh.AddVert(pos, color, pos + new Vector2(0.5f, 0.5f));
            vh.AddTriangle(0, a + 1, (a + 1) % sSegments + 1);
        }
    }
}
