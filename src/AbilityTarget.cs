/// <summary>
/// Names what an ability can act on, from the ball to the timer.
/// </summary>
public enum AbilityTarget
{
    BALL,
    GOAL_PLAYER, 
    GOAL_ENEMY,
    PLAYER,
    ENEMY,
    TIMER
}
