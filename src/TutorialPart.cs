/// <summary>
/// Two tutorial parts, GAMEPLAY at zero, which is the default, and MENU at one.
/// </summary>
public enum TutorialPart
{
    GAMEPLAY,
    MENU
}
