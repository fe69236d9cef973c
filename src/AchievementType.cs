/// <summary>
/// Names what an achievement counts, numbered zero through five in declared order.
/// </summary>
public enum AchievementType
{
    MATCHES_WON,
    GOALS_SCORED,
    BOUGHT_GEAR,
    BOUGHT_SKILL,
    EXP_GAINED,
    COMPLETE_MISSION,
}
