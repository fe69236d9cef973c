/// <summary>
/// Customizable slots on a character: hat, clothing, face, glasses and shoe.
/// </summary>
public enum Customizable
{
    HAT,
    CLOTHING,
    FACE,
    GLASSES,
    SHOE
}
