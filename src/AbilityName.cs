/// <summary>
/// Ability kinds; BLANK is -1, so FREEZE_CHARACTER is zero and FREEZE_GOAL is eight.
/// </summary>
public enum AbilityName
{
    BLANK = -1,
    FREEZE_CHARACTER,
    FREEZE_BALL, 
    BIG_GOAL,
    SMALL_GOAL,
    BIG_PLAYER,
    SMALL_PLAYER,
    FIREBALL,
    EXTRA_TIME,
    DOUBLE_GOAL,
    FREEZE_GOAL,
}
