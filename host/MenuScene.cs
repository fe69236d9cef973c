// The "Menu" scene: MenuManager, ScreenManger with its back button, top panel and click blocker,
// the screens and their navigation. The screens' contents are built by the partial methods in
// the Menu*.cs files beside this one.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// What the menu's parts hand each other while the scene is built.
    /// </summary>
    public class MenuParts
    {
        public GameObject canvas;
        public MenuManager menuManager;
        public ScreenManger screenManger;
        public TopPanel topPanel;
        public ItemsManager itemsManager;
        public MenuScreen main, play, wardrobe, shop, packOpening, missions, achievements, battlepass, leaderboard, settings;
        public PackManager packManager;
        public WardrobeScreen wardrobeScreen;
    }

    static MenuParts menu;

    static partial void BuildPackOpening(MenuParts m);
    static partial void BuildWardrobe(MenuParts m);
    static partial void BuildShop(MenuParts m);
    static partial void BuildPlay(MenuParts m);
    static partial void BuildLeaderboard(MenuParts m);
    static partial void BuildMissions(MenuParts m);
    static partial void BuildAchievements(MenuParts m);
    static partial void BuildBattlepass(MenuParts m);

    static void Menu()
    {
        MenuParts m = menu = new MenuParts();
        m.itemsManager = Items();
        m.canvas = Canvas("Canvas");
        // TODO (issue 6): ScreenManger, TopPanel, BackButton, click blocker, MenuManager, the
        // screens (each a MenuScreen with its PanelType and BackButtonAction), settings, debug.
        BuildPackOpening(m);
        BuildWardrobe(m);
        BuildShop(m);
        BuildPlay(m);
        BuildLeaderboard(m);
        BuildMissions(m);
        BuildAchievements(m);
        BuildBattlepass(m);
    }
}
