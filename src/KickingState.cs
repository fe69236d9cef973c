/// <summary>
/// Kick states, where NONE is zero and therefore the default value.
/// </summary>
public enum KickingState
{
    NONE,
    HIGH_KICK,
    LOW_KICK
}
