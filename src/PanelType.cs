/// <summary>
/// Panel choices NONE, EXP, COIN or BOTH; NONE is the default zero value.
/// </summary>
public enum PanelType
{
    NONE,
    EXP,
    COIN,
    BOTH,
}
