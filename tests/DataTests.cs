/*
 * Reads the shipped item, mission, achievement and localization data through the game's own
 * loaders and checks counts and lookups. The item test builds an ItemsManager inside Engine.Build
 * after pointing persistent data at a fresh folder. The localization test sets the language back
 * to English before asserting, so a failed assert cannot leave German set for later tests in the
 * shared collection.
 */
using System;
using System.IO;
using System.Linq;
using Assets.SimpleLocalization;
using UnityEngine;
using Xunit;

/// <summary>
/// The data files in src/Data, read through the classes that read them in the game.
/// </summary>
[Collection("InProcess")]
public class DataTests
{
    /// <summary>
    /// Resolves against the test binaries' folder, so the data files have to be copied into a Data
    /// folder in the build output.
    /// </summary>
    static TextAsset Data(string name) => new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", name)));

    [Fact]
    public void ItemsManagerFindsEveryItemByCategoryTierAndAssetName()
    {
        // Set before Engine.Build, so any persistent data touched while the objects wake goes to a
        // new empty folder.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        ItemsManager manager = null;
        Engine.Build(() =>
        {
            manager = new GameObject("Items").AddComponent<ItemsManager>();
            Scenes.Set(manager, "itemsDataSource", Data("Items.json"));
            Scenes.Set(manager, "dropRates", new float[] { 60, 40 });
        });
        // Tiers per category, indexed by Customizable value 0 to 4: category 2 has 10 and the rest
        // have 14 each.
        int[] counts = { 14, 14, 10, 14, 14 };
        for (int category = 0; category < 5; category++)
            for (int tier = 0; tier < counts[category]; tier++)
            {
                Item item = manager.GetItem((Customizable)category, tier);
                Assert.Equal((Customizable)category, item.category);
                Assert.Equal(tier, item.gearTier);
                Assert.Equal(item.assetName, new Item(item.assetName).assetName);
                Assert.Equal(item.GetItemIdx(), new Item(item.assetName).GetItemIdx());
            }
        Assert.Equal(Customizable.FACE, new Item("ir").category);
        Assert.Equal(0, new Item("asset 92").gearTier);
        // 66 is the sum of the tier counts above: 14 + 14 + 10 + 14 + 14.
        Assert.Equal(66, PlayerData.GetData().maxItems.Length);
    }

    [Fact]
    public void DataLoaderGivesTheMissionAndAchievementRows()
    {
        float[][] missions = DataLoader.LoadData(Data("Missions.csv"), 4, true);
        // Rows that LoadData leaves null are not counted; of the 19 filled rows, rows 0 and 18
        // carry their own index in the first column.
        Assert.Equal(19, missions.Count(row => row != null));
        Assert.Equal(0, missions[0][0]);
        Assert.Equal(18, missions[18][0]);
        float[][] achievements = DataLoader.LoadData(Data("Achievements.csv"), 7, true);
        Assert.Equal(Enumerable.Range(1, 6), achievements.Where(row => row != null).Select(row => (int)row[0]));
    }

    [Fact]
    public void LocalizeAnswersInEnglishAndAnotherLanguage()
    {
        LocalizationManager.Language = "English";
        string english = LocalizationManager.Localize("You win");
        LocalizationManager.Language = "German";
        string german = LocalizationManager.Localize("You win");
        LocalizationManager.Language = "English";
        Assert.NotEqual("You win", german);
        Assert.NotEqual(english, german);
        Assert.Contains("[x]", LocalizationManager.Localize("Mission_3"));
    }
}
