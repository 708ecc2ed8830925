/// <summary>
/// Actions passed to the platform through WJUtils.CallAction_Void.
/// </summary>
public enum ACTION_TYPE
{
    GAME_CONTROL,
}
