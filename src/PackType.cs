/// <summary>
/// Pack kinds; NONE is zero, so a default-initialized value means no pack.
/// </summary>
public enum PackType
{
    NONE,
    RANDOM_ALL,
    RANDOM_GEAR, 
    RANDOM_SKILL,
    SINGLE_GEAR,
    SINGLE_SKILL, 
    HATS,
    CLOTHING,
    FACES,
    GLASSES,
    SHOES   
}
