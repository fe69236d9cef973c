/// <summary>
/// Two sides, HOME and AWAY; HOME is zero and therefore the default.
/// </summary>
public enum PlayerSide
{
    HOME,
    AWAY
}
