using System.Collections.Generic;

/// <summary>
/// A level of the level list (Resources/Config/MapTemplate.json).
/// </summary>
public class MapTemplate
{
    public string key;
    public int MapIndex;
    public bool IsNull;

    /// <summary>
    /// Every row, as a fresh list the caller may change.
    /// </summary>
    public static List<MapTemplate> Lis()
    {
        return Common.LoadConfig<MapTemplate>();
    }
}
