/// <summary>
/// Holds animation names as static strings, grouped under path prefixes such as shop, main menu,
/// game play and end screen. AnimationPlayer's SkeletonGraphic overload joins BASE_FOLDER, a slash
/// and one of these names into the path it plays, and afterwards it returns to the IDLE_SHOP path.
/// </summary>
public class Animation
{
    public static string BASE_FOLDER = "zakladne";
    public static string IDLE_SHOP = "shop/idle_shop";
    public static string IDLE_MENU = "main menu/idle";
    public static string INSPECT_HAT = "shop/prehliadka_ciapky";
    public static string INSPECT_HAND = "shop/prehliadka_ruka";
    public static string INSPECT_BOOT = "shop/topanka";
    public static string HIGHT_KICK = "game play/high kick";
    public static string LOW_KICK = "game play/low kick";
    public static string LOSS_REACTION = "end screen/loose";
    public static string WIN_REACTION = "end screen/victory";
    public static string MOVE_FORWARD = "game play/dopredu";
    public static string MOVE_BACK = "game play/dozadu";
    public static string IDLE_PLAY = "game play/idle_play";
    public static string SKILL_CAST = "game play/skill cast";
    public static string JUMP_START = "game play/skok_1";
    public static string JUMP_FINISH = "game play/skok_2";
    public static string UP = "game play/up";
    public static string DOWN = "game play/down";
}
