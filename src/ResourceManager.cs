using System.IO;

/// <summary>
/// Level files on disk: &lt;folder&gt;/&lt;name&gt;.json and the thumbnails &lt;folder&gt;/&lt;name&gt;.png.
/// </summary>
public static class ResourceManager
{
    /// <summary>
    /// The text of &lt;folder&gt;/&lt;name&gt;.json, or null when there is no such file.
    /// </summary>
    public static string LoadFile(string folder, string name)
    {
        string path = Path.Combine(folder, name + ".json");
        return File.Exists(path) ? File.ReadAllText(path) : null;
    }

    public static void CreateFile(string folder, string name, string text)
    {
        File.WriteAllText(Path.Combine(folder, name + ".json"), text);
    }

    /// <summary>
    /// The bytes of &lt;folder&gt;/&lt;name&gt;.png, or null when there is no such file.
    /// </summary>
    public static byte[] LoadImageByte(string folder, string name)
    {
        string path = Path.Combine(folder, name + ".png");
        return File.Exists(path) ? File.ReadAllBytes(path) : null;
    }

    public static void CreateFile(string folder)
    {
        Directory.CreateDirectory(folder);
    }
}
