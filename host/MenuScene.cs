// The "Menu" scene: MenuManager, ScreenManger with its back button, top panel and click blocker,
// the screens and their navigation, the menu tutorial, settings, menu debug and Recolor. The
// other screens' contents are built by the partial methods in the Menu*.cs files beside this one.
using System.Linq;
using Assets.SimpleLocalization;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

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

    /// <summary>
    /// The languages in LanguageChanger's order, for the flag sprites.
    /// </summary>
    static readonly string[] Languages = { "English", "French", "Italian", "Spanish", "Portuguese", "Russian", "German" };

    static void Menu()
    {
        MenuParts m = menu = new MenuParts();
        m.itemsManager = Items();
        m.canvas = Canvas("Canvas");
        // Made first so that its Start sets the saved language before the menu's texts are shown;
        // its arrows and flag are on the settings screen.
        GameObject languageChanger = Child("LanguageChanger", m.canvas, typeof(RectTransform));

        m.screenManger = Make<ScreenManger>("ScreenManger", m.canvas);
        m.topPanel = MakeTopPanel(m.canvas);
        BackButton backButton = Button("BackButton", m.canvas).gameObject.AddComponent<BackButton>();
        backButton.GetComponent<Button>().onClick.AddListener(backButton.PerformAction);
        GameObject clickBlocker = Panel("ClickBlocker", m.canvas, false);
        m.menuManager = Make<MenuManager>("MenuManager", null);

        m.main = AddScreen<MainScreen>(m, "Main", PanelType.BOTH, BackButtonAction.NONE, true);
        m.play = AddScreen<MenuScreen>(m, "Play", PanelType.NONE, BackButtonAction.TO_MENU);
        m.wardrobe = AddScreen<MenuScreen>(m, "Wardrobe", PanelType.COIN, BackButtonAction.TO_MENU);
        m.shop = AddScreen<MenuScreen>(m, "Shop", PanelType.COIN, BackButtonAction.TO_MENU);
        m.packOpening = AddScreen<MenuScreen>(m, "PackOpening", PanelType.NONE, BackButtonAction.TO_PREVIOUS);
        m.missions = AddScreen<MenuScreen>(m, "Missions", PanelType.BOTH, BackButtonAction.TO_MENU);
        m.achievements = AddScreen<MenuScreen>(m, "Achievements", PanelType.BOTH, BackButtonAction.TO_MENU);
        m.battlepass = AddScreen<MenuScreen>(m, "Battlepass", PanelType.EXP, BackButtonAction.TO_MENU);
        m.leaderboard = AddScreen<MenuScreen>(m, "Leaderboard", PanelType.NONE, BackButtonAction.TO_PREVIOUS);
        m.settings = AddScreen<MenuScreen>(m, "Settings", PanelType.NONE, BackButtonAction.TO_MENU);
        m.topPanel.transform.SetParent(m.main.transform, false);
        backButton.transform.SetParent(m.play.transform, false);

        Set(m.screenManger, "cancelButton", backButton);
        Set(m.screenManger, "topPanel", m.topPanel);
        Set(m.screenManger, "landingPage", m.main);
        Set(m.screenManger, "clickBlockerObject", clickBlocker);

        // The main screen: the character, the name and the ways to the other screens.
        GameObject main = m.main.gameObject;
        SkinChanger character = UICharacter("Character", main);
        TextMeshProUGUI playerName = Text("PlayerName", main);
        Button playButton = Switcher("PlayButton", main, m.play, m.menuManager.CompleteMenuTutorial);
        Button wardrobeButton = Switcher("WardrobeButton", main, m.wardrobe);
        Button shopButton = Switcher("ShopButton", main, m.shop);
        Button missionsButton = Switcher("MissionsButton", main, m.missions);
        Button achievementsButton = Switcher("AchievementsButton", main, m.achievements);
        Switcher("BattlepassButton", main, m.battlepass);
        Switcher("SettingsButton", main, m.settings);
        Switcher("LeaderboardButton", m.play.gameObject, m.leaderboard);

        // WardrobeScreen.Init, at MenuManager.Start, reads these fields: skinChanger (a UI
        // character), statsPanel (here with no bars) and playerNameText (with its LocalizedText).
        // Set here so that the menu starts without BuildWardrobe, which fills in the rest.
        m.wardrobeScreen = m.wardrobe.gameObject.AddComponent<WardrobeScreen>();
        m.wardrobeScreen.skinChanger = UICharacter("WardrobeCharacter", m.wardrobe.gameObject);
        m.wardrobeScreen.statsPanel = UI<StatsPanel>("Stats", m.wardrobe.gameObject);
        Set(m.wardrobeScreen.statsPanel, "statsBars", new StatsBar[0]);
        TextMeshProUGUI itemName = Text("ItemName", m.wardrobe.gameObject);
        itemName.gameObject.AddComponent<LocalizedText>();
        Set(m.wardrobeScreen, "playerNameText", itemName);
        Set(m.wardrobeScreen, "menuManager", m.menuManager);

        m.menuManager.skinChanger = character;
        m.menuManager.wardrobeScreen = m.wardrobeScreen;
        m.menuManager.topPanel = m.topPanel;
        m.menuManager.playerName = playerName;

        // The menu tutorial: tapping moves on through the first phases; the rewards phase ends on
        // opening missions or achievements, the back button then shows the last phase, and Play
        // ends it (MenuManager.CompleteMenuTutorial on the Play button).
        GameObject overlay = Panel("TutorialOverlay", m.canvas, false);
        overlay.AddComponent<Cover>();
        TextMeshProUGUI description = Text("Description", Panel("TutorialText", overlay));
        TextMeshProUGUI tap = Text("TapToContinue", overlay, "Tap to continue");
        tap.gameObject.SetActive(false);
        TutorialManager tutorial = Make<TutorialManager>("MenuTutorial", m.canvas);
        GameObject[] missionButtons = { missionsButton.gameObject, achievementsButton.gameObject };
        TutorialTexts(tutorial, overlay, description, tap);
        GameObject phases = tutorial.gameObject;
        tutorial.tutorialPhases = new[]
        {
            Phase(phases, "Welcome", "Tutorial_7", false, true, true),
            Phase(phases, "Shop", "Tutorial_8", false, true, true, shopButton.gameObject),
            Phase(phases, "Wardrobe", "Tutorial_9", false, true, true, wardrobeButton.gameObject),
            Phase(phases, "Skills", "Tutorial_10", false, true, true, playButton.gameObject),
            Phase(phases, "Rewards", "Tutorial_11", false, false, false, missionButtons),
            Phase(phases, "Play", "Tutorial_12", false, false, false, playButton.gameObject),
        };
        Set(tutorial.tutorialPhases[4], "clickToCancel", missionButtons);
        Set(tutorial.tutorialPhases[5], "clickToCancel", new[] { playButton.gameObject });
        backButton.GetComponent<Button>().onClick.AddListener(() => tutorial.ActivatePhase(5));
        m.menuManager.tutorialManager = tutorial;
        // The click blocker lies over the screens and the tutorial.
        clickBlocker.AddComponent<Cover>();
        clickBlocker.transform.SetAsLastSibling();

        Settings(m, languageChanger, playerName);

        BuildPackOpening(m);
        BuildWardrobe(m);
        BuildShop(m);
        BuildPlay(m);
        BuildLeaderboard(m);
        BuildMissions(m);
        BuildAchievements(m);
        BuildBattlepass(m);
    }

    /// <summary>
    /// A screen under the canvas, inactive unless it is the landing page.
    /// </summary>
    static MenuScreen AddScreen<T>(MenuParts m, string name, PanelType panel, BackButtonAction back, bool active = false) where T : MenuScreen
    {
        T screen = Panel(name, m.canvas, active).AddComponent<T>();
        screen.panelType = panel;
        screen.backButtonAction = back;
        return screen;
    }

    /// <summary>
    /// A button that switches to the screen (and does onClick first).
    /// </summary>
    static Button Switcher(string name, GameObject parent, MenuScreen screen, UnityAction onClick = null)
    {
        Button button = Button(name, parent, onClick);
        button.gameObject.AddComponent<ScreenSwitcher>().followingScreen = screen;
        return button;
    }

    /// <summary>
    /// The coin and experience bars, each with its number.
    /// </summary>
    static TopPanel MakeTopPanel(GameObject parent)
    {
        GameObject panel = Panel("TopPanel", parent);
        GameObject coinBar = Panel("CoinBar", panel);
        coinBar.transform.localPosition = new Vector3(-200, 0, 0);
        GameObject expBar = Panel("ExpBar", panel);
        expBar.transform.localPosition = new Vector3(200, 0, 0);
        TopPanel topPanel = panel.AddComponent<TopPanel>();
        Set(topPanel, "coinBar", coinBar);
        Set(topPanel, "expBar", expBar);
        Set(topPanel, "coinText", Text("Coins", coinBar, "0"));
        Set(topPanel, "expText", Text("Experience", expBar, "0"));
        return topPanel;
    }

    /// <summary>
    /// The settings screen: nickname, volumes, tutorial, language, and the menu debug panel with
    /// Recolor.
    /// </summary>
    static void Settings(MenuParts m, GameObject languageChanger, TextMeshProUGUI playerName)
    {
        GameObject screen = m.settings.gameObject;
        SettingsScreen settings = screen.AddComponent<SettingsScreen>();
        Sprite[] flags = Art.Sprites(Languages.Select(l => "flag " + l).ToArray());
        TMP_InputField input = UI<TMP_InputField>("NameInput", screen);
        input.onValueChanged.AddListener(text => settings.TextEdited());
        Button edit = Button("EditName", screen);
        edit.image.sprite = Art.Sprite("pencil");
        Set(settings, "flags", flags);
        Set(settings, "inputField", input);
        Set(settings, "finishEditingBtn", edit);
        Set(settings, "playerMenuName", playerName);
        Set(settings, "checkSprite", Art.Sprite("check"));
        Set(settings, "musicSlider", Slider("MusicSlider", screen));
        Set(settings, "effectsSlider", Slider("EffectsSlider", screen));
        Button("PlayTutorial", screen, settings.PlayTutorial);

        LanguageChanger language = languageChanger.AddComponent<LanguageChanger>();
        language.flagSprites = flags;
        language.leftButton = Button("LanguageLeft", screen);
        language.rightButton = Button("LanguageRight", screen);
        language.flag = Image("Flag", screen);

        GameObject debug = Panel("Debug", screen);
        MenuDebug menuDebug = debug.AddComponent<MenuDebug>();
        Button("ResetData", debug, menuDebug.ResetData);
        for (int i = 0; i < 4; i++)
        {
            int mission = i;
            Button("AddMissionProgress" + i, debug, () => menuDebug.AddMissionProgres(mission));
        }
        Button("AddRating", debug, menuDebug.AddRating);

        // Two placeholder textures: the hat goes into the atlas's top right corner.
        Texture2D hat = new Texture2D(2, 2);
        hat.SetPixels(0, 0, 2, 2, Enumerable.Repeat(Color.red, 4).ToArray());
        Recolor recolor = Image("Recolor", debug).gameObject.AddComponent<Recolor>();
        recolor.atlas = UnityEngine.Sprite.Create("atlas", new Texture2D(6, 4));
        recolor.hat = UnityEngine.Sprite.Create("hat", hat);
        recolor.GetComponent<Image>().sprite = recolor.atlas;
        Image("Hat", recolor.gameObject).sprite = recolor.hat;
    }
}
