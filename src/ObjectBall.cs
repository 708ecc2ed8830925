/// <summary>
/// The player's ball. EditPreview links it to the level's spine.
/// </summary>
public class ObjectBall : EffectWidget
{
    public ObjectSpine sObjectSpine;
}
