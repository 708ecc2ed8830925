using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Draws a unit quad (-0.5..0.5, uv 0..1), so localScale sets its size. Each instance gets its own
/// material in Awake, so writing its mainTextureScale or mainTextureOffset affects only this shape.
/// Textures come from UI/Texture/Solid/&lt;name&gt;.
/// </summary>
public class ImageDrawBase : MaskableGraphic
{
    public string TextureName
    {
        set
        {
            UpdateTexture(value);
        }
    }

    public override Texture mainTexture
    {
        get
        {
            return material.mainTexture;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        material = new Material(Shader.Find("UI/Default"));
    }

    public void UpdateTexture(string textureName)
    {
        material.mainTexture = Resources.Load<Texture>("UI/Texture/Solid/" + textureName);
        SetMaterialDirty();
    }

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        Color32 color = this.color;
        vh.Clear();
        vh.AddVert(new Vector2(-0.5f, -0.5f), color, new Vector2(0f, 0f));
        vh.AddVert(new Vector2(-0.5f, 0.5f), color, new Vector2(0f, 1f));
        vh.AddVert(new Vector2(0.5f, 0.5f), color, new Vector2(1f, 1f));
        vh.AddVert(new Vector2(0.5f, -0.5f), color, new Vector2(1f, 0f));
        vh.AddTriangle(0, 1, 2);
        vh.AddTriangle(2, 3, 0);
    }
}
