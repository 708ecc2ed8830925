using System.Collections.Generic;

/// <summary>
/// A hint pen (Resources/Config/PenTemplate.json): the prefab under UI/Prefab/TipsPen/, also the
/// name of its Animator state.
/// </summary>
public class PenTemplate
{
    public string PrefabName;

    public static List<PenTemplate> Lis()
    {
        return Common.LoadConfig<PenTemplate>();
    }
}
