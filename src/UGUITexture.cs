using UnityEngine;

/// <summary>
/// Textures of the drawn lines.
/// </summary>
public static class UGUITexture
{
    public static Texture GetLineTexture(string name)
    {
        return Resources.Load<Texture>("UI/Texture/Line/" + name);
    }
}
