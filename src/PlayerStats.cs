/// <summary>
/// Four stat kinds in declared order, POWER at zero through JUMP at three.
/// </summary>
public enum PlayerStats
{
    POWER,
    SPEEED,
    SIZE,
    JUMP
}
