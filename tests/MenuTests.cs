/*
 * Drives the menu scene through HostRun by feeding text commands and checking the lines each
 * "show" prints. Each test starts from a new data folder seeded with tutorial flags. A second Run
 * on the same host starts a new process over the saved data, which is how these tests check that
 * choices persist. HostRun.Show(output, n) picks the n-th scene dump, because index 0 of the split
 * is the text before the first header.
 */
using Xunit;

/// <summary>
/// The menu scene run through the host: start and tutorial, navigation, settings, debug, Recolor
/// and sound.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// A new player past the gameplay tutorial, and past the menu tutorial too unless asked.
    /// </summary>
    static HostRun Player(bool menuTutorialDone = true)
    {
        // The gameplay flag is always saved, and the menu flag is added only when asked. With
        // false the menu tutorial overlay runs on the first launch.
        return HostRun.WithPrefs("\"gameplayTut\":1" + (menuTutorialDone ? ",\"menuTut\":1" : ""));
    }

    /// <summary>
    /// Each tap needs the wait after it before the tutorial's next page is on screen.
    /// </summary>
    const string Tap = "click TapToContinue\nwait 5\n";

    [Fact]
    public void MenuStartsWithCharacterAndRunsItsTutorialOnce()
    {
        using HostRun host = Player(false);
        // The four taps page through the first tutorial step to the missions hint. The PlayButton
        // click comes before Missions has been pressed, so it must be refused. The final Play
        // click goes through and opens the Play screen.
        string output = host.Run("wait 2\nshow\nwait 1\n" + Tap + Tap + Tap + Tap + "click PlayButton\nwait 1\nshow\n"
            + "click MissionsButton\nwait 1\nclick BackButton\nwait 1\nshow\nclick PlayButton\nwait 1\nshow");
        string start = HostRun.Show(output, 1);
        Assert.Contains("character Canvas/Main/Character: face/ir, shoes/asset 92; zakladne/main menu/idle", start);
        Assert.Contains("text Canvas/Main/TopPanel/CoinBar/Coins: 250", start);
        Assert.Contains("text Canvas/Main/TopPanel/ExpBar/Experience: 0", start);
        Assert.Contains("text Canvas/Main/PlayerName: Player", start);
        Assert.Contains("Description: Welcome to the menu!", start);
        string rewards = HostRun.Show(output, 2);
        Assert.Contains("Description: Complete missions and achievements for rewards.", rewards);
        Assert.Contains("button Canvas/TutorialOverlay/MissionsButton", rewards);
        // A tap outside the highlighted buttons doesn't land.
        Assert.Contains("? Canvas/Main/PlayButton can't be tapped", output);
        string last = HostRun.Show(output, 3);
        Assert.Contains("Description: Press Play to find an opponent!", last);
        Assert.Contains("button Canvas/TutorialOverlay/PlayButton", last);
        Assert.DoesNotContain("TutorialOverlay", HostRun.Show(output, 4));
        Assert.Contains("Canvas/Play/", HostRun.Show(output, 4));

        // The second launch starts with no overlay, so finishing the tutorial was saved to the
        // prefs file.
        string again = host.Run("wait 3\nshow");
        Assert.DoesNotContain("TutorialOverlay", again);
        Assert.Contains("button Canvas/Main/PlayButton", again);
    }

    [Fact]
    public void ScreensSwitchWithFadeBackButtonAndTopPanel()
    {
        using HostRun host = Player();
        // The first show comes straight after the Shop click with no wait, so it sees the screen
        // mid-fade. The last sequence opens the Leaderboard from Play and backs out again.
        string output = host.Run("wait 2\nclick ShopButton\nshow\nwait 1\nshow\nclick BackButton\nwait 1\nshow\n"
            + "click BattlepassButton\nwait 1\nshow\nclick BackButton\nwait 1\nclick SettingsButton\nwait 1\nshow\n"
            + "click BackButton\nwait 1\nclick PlayButton\nwait 1\nclick LeaderboardButton\nwait 1\nclick BackButton\nwait 1\nshow");
        string fading = HostRun.Show(output, 1);
        Assert.Contains("button Canvas/Main/ShopButton", fading);
        Assert.DoesNotContain("Canvas/Shop/", fading);
        string shop = HostRun.Show(output, 2);
        // After the fade the shop fully replaces the main canvas.
        Assert.DoesNotContain("Canvas/Main/", shop);
        Assert.Contains("text Canvas/Shop/TopPanel/CoinBar/Coins: 250", shop);
        // Screens differ in their top panel: the shop shows coins only, the battlepass experience
        // only, and settings neither.
        Assert.DoesNotContain("ExpBar", shop);
        Assert.Contains("button Canvas/Shop/BackButton", shop);
        string main = HostRun.Show(output, 3);
        Assert.Contains("text Canvas/Main/TopPanel/CoinBar/Coins: 250", main);
        Assert.Contains("text Canvas/Main/TopPanel/ExpBar/Experience: 0", main);
        Assert.DoesNotContain("BackButton", main);
        string battlepass = HostRun.Show(output, 4);
        Assert.Contains("text Canvas/Battlepass/TopPanel/ExpBar/Experience: 0", battlepass);
        Assert.DoesNotContain("CoinBar", battlepass);
        string settings = HostRun.Show(output, 5);
        Assert.Contains("button Canvas/Settings/BackButton", settings);
        Assert.DoesNotContain("TopPanel", settings);
        // Back from the leaderboard returns to Play, not to the main screen.
        string play = HostRun.Show(output, 6);
        Assert.Contains("button Canvas/Play/LeaderboardButton", play);
        Assert.DoesNotContain("Canvas/Leaderboard/", play);
    }

    [Fact]
    public void SettingsRenameVolumesLanguageAreKept()
    {
        using HostRun host = Player();
        // EditName toggles editing: the first press opens the input and the second commits the
        // name. Right, right, left is a net single step to the right.
        string output = host.Run("wait 2\nclick SettingsButton\nwait 1\nclick EditName\ntype NameInput Zed\nshow\nclick EditName\n"
            + "slide MusicSlider 0.4\nslide EffectsSlider 0.6\nclick LanguageRight\nclick LanguageRight\nclick LanguageLeft\nshow\n"
            + "click BackButton\nwait 1\nshow\nclick WardrobeButton\nwait 1\nshow");
        string typing = HostRun.Show(output, 1);
        Assert.Contains("input Canvas/Settings/NameInput: Zed", typing);
        Assert.Contains("image Canvas/Settings/EditName: check", typing);
        string settings = HostRun.Show(output, 2);
        Assert.Contains("image Canvas/Settings/EditName: pencil", settings);
        Assert.Contains("slider Canvas/Settings/MusicSlider: 0.4 of 1", settings);
        Assert.Contains("slider Canvas/Settings/EffectsSlider: 0.6 of 1", settings);
        // A net single step right from the starting language gives French.
        Assert.Contains("image Canvas/Settings/Flag: flag French", settings);
        Assert.Contains("text Canvas/Main/PlayerName: Zed", HostRun.Show(output, 3));
        Assert.Contains("text Canvas/Wardrobe/ItemName: Classique", HostRun.Show(output, 4));

        // One step left from the saved French gives English. PlayTutorial leaves the menu for the
        // gameplay scene.
        string restart = host.Run("wait 2\nshow\nclick SettingsButton\nwait 1\nclick LanguageLeft\nshow\nclick PlayTutorial\nwait 1\nshow");
        Assert.Contains("text Canvas/Main/PlayerName: Zed", HostRun.Show(restart, 1));
        string kept = HostRun.Show(restart, 2);
        Assert.Contains("input Canvas/Settings/NameInput: Zed", kept);
        Assert.Contains("slider Canvas/Settings/MusicSlider: 0.4 of 1", kept);
        Assert.Contains("image Canvas/Settings/Flag: flag English", kept);
        Assert.StartsWith("GamePlay", HostRun.Show(restart, 3));
    }

    [Fact]
    public void DebugButtonsAndHotkeys()
    {
        using HostRun host = Player();
        // Escape must stop the show that follows it from printing any scene header.
        Assert.DoesNotContain("== scene", host.Run("wait 2\npress Escape\nshow"));
        // G and F run before the first show. X is followed by the two debug buttons, and ResetData
        // runs after a rename so the test can check the name is wiped.
        string output = host.Run("wait 2\npress G\npress F\nwait 1\nshow\npress X\nclick SettingsButton\nwait 1\n"
            + "click AddMissionProgress0\nclick AddRating\nwait 1\nshow\nclick SettingsButton\nwait 1\n"
            + "click EditName\ntype NameInput Zed\nclick EditName\nclick ResetData\nwait 1\nshow");
        string keys = HostRun.Show(output, 1);
        // Together G and F move coins from 250 to 2250 and experience from 0 to 100.
        Assert.Contains("text Canvas/Main/TopPanel/CoinBar/Coins: 2250", keys);
        Assert.Contains("text Canvas/Main/TopPanel/ExpBar/Experience: 100", keys);
        string reloaded = HostRun.Show(output, 2);
        Assert.Contains("text Canvas/Main/TopPanel/ExpBar/Experience: 200", reloaded);
        string reset = HostRun.Show(output, 3);
        // After ResetData the game is in the gameplay scene, and the name typed earlier is gone.
        Assert.StartsWith("GamePlay", reset);
        Assert.Contains("Name: Player", reset);
        Assert.DoesNotContain("Zed", reset);
    }

    [Fact]
    public void RecolorBlendsHatIntoAtlasCorner()
    {
        using HostRun host = Player();
        string output = host.Run("wait 2\nclick SettingsButton\nwait 1\nshow\npress F\nshow");
        // Before F the atlas is blank, and the hat is a 2x2 block.
        Assert.Contains("image Canvas/Settings/Debug/Recolor: atlas ......|......|......|......", HostRun.Show(output, 1));
        Assert.Contains("image Canvas/Settings/Debug/Recolor/Hat: hat ##|##", HostRun.Show(output, 1));
        // After F, the hat's block fills the last two columns of the atlas's first two rows.
        Assert.Contains("image Canvas/Settings/Debug/Recolor: atlas ....##|....##|......|......", HostRun.Show(output, 2));
    }

    [Fact]
    public void MusicAndEffectsPlayAtSavedVolumes()
    {
        using HostRun host = Player();
        string output = host.Run("wait 2\nshow\nclick SettingsButton\nwait 1\nslide MusicSlider 0.4\nslide EffectsSlider 0.6\nshow\nclick BackButton\nshow");
        Assert.Contains("sound menu music at volume 1", HostRun.Show(output, 1));
        // The Settings click sound played before the sliders moved, so it is still at volume 1.
        Assert.Contains("sound UI_BUTTON_2 at volume 1", HostRun.Show(output, 2));
        Assert.Contains("sound UI_BUTTON_4 at volume 0.6", HostRun.Show(output, 3));

        string restart = host.Run("wait 2\nshow\nclick SettingsButton\nwait 1\nclick PlayTutorial\nwait 3\nshow");
        // On the next launch the music starts at the saved 0.4 and stays at it in gameplay.
        Assert.Contains("sound menu music at volume 0.4", HostRun.Show(restart, 1));
        Assert.StartsWith("GamePlay", HostRun.Show(restart, 2));
        Assert.Contains("sound ingame music at volume 0.4", HostRun.Show(restart, 2));
    }
}
