using System.Collections.Generic;

/// <summary>
/// A hint text (Resources/Config/EditStringTemplate.json): the prefab under UI/Prefab/TipsText/
/// and the name of the Text inside it.
/// </summary>
public class EditStringTemplate
{
    public string PrefabName;
    public string StringTempKey;

    public static List<EditStringTemplate> Lis()
    {
        return Common.LoadConfig<EditStringTemplate>();
    }
}
