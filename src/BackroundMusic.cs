/// <summary>
/// Background music choices, numbered from DEFAULT at zero to MENU at seven.
/// </summary>
public enum BackroundMusic
{
    DEFAULT,
    FOLK,
    GOBLIN,
    ROGUE,
    WIZARD,
    UNDEAD,
    KNIGHT,
    MENU
}
