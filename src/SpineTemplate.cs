/// <summary>
/// A spine target (Resources/Config/SpineTemplate.json), keyed by the path that levels save.
/// </summary>
public class SpineTemplate
{
    public string key;
    public string SpinePath;
    public float DizzinessTime;
    public bool EffectType;
    public string EffectName;

    /// <summary>
    /// The row whose key is path, or null when there is none.
    /// </summary>
    public static SpineTemplate Tem(string path)
    {
        return Common.LoadConfig<SpineTemplate>().Find((temp) => temp.key == path);
    }
}
