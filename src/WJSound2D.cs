using Platform;

/// <summary>
/// 2D sound effects.
/// </summary>
public static class WJSound2D
{
    public static void StopAllEffect()
    {
        SoundOutput.StopAll();
    }
}
