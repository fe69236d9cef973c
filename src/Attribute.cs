/// <summary>
/// Four attribute kinds, POWER at zero through JUMP at three, in order.
/// </summary>
public enum Attribute
{
    POWER,
    SPEED,
    SIZE,
    JUMP
}
