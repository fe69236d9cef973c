/// <summary>
/// Mission kinds, from LOGIN at zero to BUY_SKILLPACK at six, in order.
/// </summary>
public enum MissionType
{
    LOGIN,
    USE_SKILLS,
    SCORE_GOALS,
    WIN_GAMES,
    PLAY_GAMES,
    BUY_CARDPACK,
    BUY_SKILLPACK
}
