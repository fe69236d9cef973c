/*
 * Plays the wardrobe, the shop and pack opening through HostRun scripts, then checks snapshot
 * lines under the Wardrobe, Hats and Offers path prefixes; the last tests call TierManager.GetTier
 * and Pack directly. Each shared Open fragment adds a show command of its own, so every later
 * snapshot index moves up by one. A later host.Run on the same host restarts from the saved data
 * and checks what persists. PastTutorials seeds the player's coins, owned items and pack timers
 * before the game starts.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The wardrobe, the shop and pack opening run through the host, and the rules packs are made by.
/// </summary>
public class ShopTests
{
    const string Wardrobe = "Canvas/Wardrobe/";
    const string Hats = "Canvas/Wardrobe/Categories/HatList/Viewport/Content/";
    const string Offers = "Canvas/Shop/ShopCategories/OffersPanel/";
    /// <summary>
    /// Opens a bought pack, takes a snapshot of its cards while it is open, then claims them.
    /// </summary>
    const string Open = "click PackButton\nwait 4\nshow\nclick ClaimPrizes\nwait 1\n";

    [Fact]
    public void WardrobeTriesOnEquipsAndTakesOffAHat()
    {
        using HostRun host = HostRun.PastTutorials();
        // Snapshots: the wardrobe as it opens, after trying on the beanie, on the clothing tab,
        // after equipping, back in the menu, and in a match.
        string output = host.Run("wait 1\nclick WardrobeButton\nwait 1\nshow\nclick beanie\nwait 1\nshow\n"
            + "click ClothingTab\nwait 1\nshow\nclick HatTab\nwait 1\nclick beanie\nwait 1\nclick EquipButton\nwait 1\nshow\n"
            + "click BackButton\nwait 1\nshow\nclick PlayButton\nwait 1\nclick PlayMatch\nwait 3\nshow");
        string start = HostRun.Show(output, 1);
        // The beanie has no lock and can be pressed, while the cap is locked.
        Assert.Contains("button " + Hats + "beanie\n", start);
        Assert.DoesNotContain(Hats + "beanie/Lock", start);
        Assert.Contains("button " + Hats + "cap (can't press)", start);
        Assert.Contains("image " + Hats + "cap/Lock: lock", start);
        Assert.Contains("text " + Wardrobe + "Stats/JumpBar/Value: 0", start);

        string tried = HostRun.Show(output, 2);
        // A tried-on hat appears on the wardrobe character with a preview, before it is equipped.
        Assert.Contains("character " + Wardrobe + "WardrobeCharacter: ciapky/beanie, face/ir, shoes/asset 92; zakladne/shop/prehliadka_ciapky", tried);
        Assert.Contains("text " + Wardrobe + "ItemName: Beanie", tried);
        Assert.Contains("text " + Wardrobe + "Stats/JumpBar/Increment: +1", tried);
        Assert.Contains("button " + Wardrobe + "EquipButton", tried);
        Assert.Contains("image " + Hats + "beanie/Selected: selected", tried);

        // Switching tabs removes the try-on.
        Assert.Contains("WardrobeCharacter: face/ir, shoes/asset 92;", HostRun.Show(output, 3));
        string equipped = HostRun.Show(output, 4);
        Assert.Contains("button " + Wardrobe + "TakeOffButton", equipped);
        Assert.DoesNotContain("EquipButton", equipped);
        Assert.Contains("text " + Wardrobe + "Stats/JumpBar/Value: 1", equipped);
        Assert.Contains("character Canvas/Main/Character: ciapky/beanie, face/ir, shoes/asset 92", HostRun.Show(output, 5));
        string match = HostRun.Show(output, 6);
        Assert.Contains("character HomePlayer: ciapky/beanie, face/ir, shoes/asset 92", match);
        // The equipped beanie raises the jump to 6.86, up from 6.75 without it.
        Assert.Matches("player HomePlayer at .* kick 9 speed 5.57 jump 6.86", match);

        // After the restart the beanie stays equipped. Trying a face hides the take-off button,
        // and taking the beanie off carries through to the menu and to one more run.
        output = host.Run("wait 1\nshow\nclick WardrobeButton\nwait 1\nclick FaceTab\nwait 1\nclick ir\nwait 1\nshow\n"
            + "click HatTab\nwait 1\nclick beanie\nwait 1\nclick TakeOffButton\nwait 1\nshow\nclick BackButton\nwait 1\nshow");
        Assert.Contains("Character: ciapky/beanie, face/ir, shoes/asset 92", HostRun.Show(output, 1));
        Assert.DoesNotContain("TakeOffButton", HostRun.Show(output, 2));
        Assert.Contains("WardrobeCharacter: face/ir, shoes/asset 92;", HostRun.Show(output, 3));
        Assert.Contains("character Canvas/Main/Character: face/ir, shoes/asset 92", HostRun.Show(output, 4));
        Assert.Contains("character Canvas/Main/Character: face/ir, shoes/asset 92", host.Run("wait 1\nshow"));
    }

    [Fact]
    public void UnequippedTryOnStaysOutOfTheMatch()
    {
        using HostRun host = HostRun.PastTutorials();
        string output = host.Run("wait 1\nclick WardrobeButton\nwait 1\nclick beanie\nwait 1\nclick BackButton\nwait 1\n"
            + "click PlayButton\nwait 1\nclick PlayMatch\nwait 3\nshow");
        // A hat that was only tried on is not worn in the match, and the jump stays 6.75.
        Assert.Contains("character HomePlayer: face/ir, shoes/asset 92\n", output);
        Assert.Matches("player HomePlayer at .* jump 6.75", output);
    }

    [Fact]
    public void ShopShowsItsPacksAndBuysOnlyWhatThePlayerAffords()
    {
        using HostRun host = HostRun.PastTutorials();
        // Snapshot indices: 1 offers, 2 gear packs, 3 cards, 4 the opening of pack 8, 5 its
        // cooldown, 6 after the 61 seconds wait, 7 and 8 the openings of packs 1 and 0, and 9 the
        // final shop.
        string output = host.Run("wait 1\nclick ShopButton\nwait 1\nshow\nclick GearPacksTab\nwait 1\nshow\n"
            + "click CardsTab\nwait 1\nshow\nclick BuyPack8\nwait 1\n" + Open + "show\nwait 61\nshow\n"
            + "click OffersTab\nwait 1\nclick BuyPack1\nwait 1\n" + Open + "click BuyPack0\nwait 1\n" + Open + "show");
        string offers = HostRun.Show(output, 1);
        Assert.Contains("text " + Offers + "Pack0/Free: FREE", offers);
        Assert.Contains("text " + Offers + "Pack1/Price: 200", offers);
        Assert.Contains("image " + Offers + "Pack1/Content: RANDOM_GEAR pack", offers);
        // A limited offer expires just under an hour after it appears.
        Assert.Matches("text " + Offers + "Pack2/Timer/ExpiresIn: 59:5\\d", offers);
        // The random hats pack turns into the one category pack its row lacks.
        Assert.Contains("Pack4/Content: GLASSES pack", HostRun.Show(output, 2));
        // Pack 9 costs more than the player has, so its buy button cannot be pressed.
        Assert.Contains("button Canvas/Shop/ShopCategories/CardsPanel/Pack9/BuyPack9 (can't press)", HostRun.Show(output, 3));

        // A bought card pack goes on a cooldown of about a minute and hides its contents until the
        // cooldown ends.
        string cooling = HostRun.Show(output, 5);
        Assert.Contains("Pack8/BuyPack8 (can't press)", cooling);
        Assert.Matches("Pack8/Cooldown/CooldownTime: 00:5\\d", cooling);
        Assert.DoesNotContain("Pack8/Content", cooling);
        // After 61 seconds the cooldown is over, and the pack can be bought and shows its contents
        // again.
        string back = HostRun.Show(output, 6);
        Assert.Contains("button Canvas/Shop/ShopCategories/CardsPanel/Pack8/BuyPack8\n", back);
        Assert.Contains("Pack8/Content: SINGLE_GEAR pack", back);

        // Pack 1 costs 200 and leaves 50 coins, too few to buy it again, and the free pack goes on
        // a cooldown of about four hours.
        string bought = HostRun.Show(output, 9);
        Assert.Contains("text Canvas/Shop/TopPanel/CoinBar/Coins: 50", bought);
        Assert.Contains("button " + Offers + "Pack1/BuyPack1 (can't press)", bought);
        Assert.Matches("Pack0/Cooldown/CooldownTime: 03:59:\\d\\d", bought);

        // After the restart, the coins, the free pack's cooldown and the offer timer persist, and
        // the shop purchases count toward achievements and missions.
        output = host.Run("wait 1\nclick ShopButton\nwait 1\nshow\nclick BackButton\nwait 1\nclick AchievementsButton\nwait 1\nshow\n"
            + "click BackButton\nwait 1\nclick MissionsButton\nwait 1\nshow");
        string restarted = HostRun.Show(output, 1);
        Assert.Contains("Coins: 50", restarted);
        Assert.Matches("Pack0/Cooldown/CooldownTime: 03:59:\\d\\d", restarted);
        Assert.Matches("Pack2/Timer/ExpiresIn: 59:\\d\\d", restarted);
        Assert.Contains("Achievement3/ProgressBarPanel/ProgressText: 1 / 2", HostRun.Show(output, 2));
        Assert.Contains("Achievement4/ProgressBarPanel/ProgressText: 1 / 2", HostRun.Show(output, 2));
        // Every mission about buying gear or skill packs shows progress of 1 after the purchases.
        foreach (Match row in Regex.Matches(HostRun.Show(output, 3), @"Description: Buy \d+ (gear|skill) packs\n.*ProgressText: (\d+)"))
            Assert.Equal("1", row.Groups[2].Value);
    }

    [Fact]
    public void OpenedPacksAddCardsThatTheWardrobeShows()
    {
        // On this seed the 300-coin pack of both kinds draws skill cards and gear.
        using HostRun host = HostRun.PastTutorials(",\"gold\":500");
        // Snapshots: 1 the opening of pack 2, 2 pack 1 before it is tapped, 3 its opening, and 4
        // the opening of pack 0.
        string output = host.Run("wait 1\nclick ShopButton\nwait 1\nclick BuyPack2\nwait 1\n" + Open
            + "click BuyPack1\nwait 1\nshow\n" + Open + "click BuyPack0\nwait 1\n" + Open);
        // A gear card shows its item, then the owned and needed counts, while a skill card shows
        // its skill and an owned count.
        MatchCollection Gear(int show) => Regex.Matches(HostRun.Show(output, show), @"image Canvas/PackOpening/Card\d/Gear: (.+)\ntext Canvas/PackOpening/Card\d/Count: (\d+) / (\d+)\n");
        MatchCollection Skills(int show) => Regex.Matches(HostRun.Show(output, show), @"image Canvas/PackOpening/Card\d: (\w+)\ntext Canvas/PackOpening/Card\d/Count: (\d+)\n");
        Assert.True(Gear(1).Count >= 1 && Skills(1).Count >= 1);
        Assert.InRange(Gear(1).Count + Skills(1).Count, 2, 4);
        string pack = HostRun.Show(output, 2);
        Assert.Contains("image Canvas/PackOpening/PackButton/PackTop: RANDOM_GEAR pack top", pack);
        Assert.Contains("text Canvas/PackOpening/TapText: Tap to open", pack);
        Assert.Contains("button Canvas/PackOpening/ClaimPrizes", HostRun.Show(output, 3));
        // Pack 1 gave two to four gear cards, and pack 0 gave two to four skill cards.
        Assert.InRange(Gear(3).Count, 2, 4);
        Assert.InRange(Skills(4).Count, 2, 4);
        // What the player owns is the last count each card showed.
        int[] opened = { 1, 3, 4 };
        // An item can show up in several packs, so the last count shown for it is the one the
        // player owns.
        var gear = opened.SelectMany(Gear).GroupBy(card => card.Groups[1].Value).Select(cards => cards.Last());
        var skills = opened.SelectMany(Skills).GroupBy(card => card.Groups[1].Value).Select(cards => cards.Last());

        // Snapshots 1 to 5 are the wardrobe's opening tab and the four other tabs, and snapshot 6
        // is the skills screen.
        string after = host.Run("wait 1\nclick WardrobeButton\nwait 1\nshow\n"
            + string.Concat(new[] { "Clothing", "Face", "Glasses", "Shoe" }.Select(tab => "click " + tab + "Tab\nwait 1\nshow\n"))
            + "click BackButton\nwait 1\nclick PlayButton\nwait 1\nclick PlaySkill1\nwait 1\nshow");
        string wardrobe = string.Concat(Enumerable.Range(1, 5).Select(i => HostRun.Show(after, i)));
        foreach (Match card in gear)
        {
            string name = card.Groups[1].Value;
            int owned = int.Parse(card.Groups[2].Value), needed = int.Parse(card.Groups[3].Value);
            // Every drawn item is owned at least once and not past its target, its tile can be
            // pressed, and an item short of its target shows the owned and needed counts.
            Assert.InRange(owned, 1, needed);
            string tile = Regex.Match(wardrobe, "button .*/Content/" + name + ".*").Value;
            Assert.DoesNotContain("can't press", tile);
            if (owned < needed)
                Assert.Contains("/" + name + "/Count: " + owned + " / " + needed, wardrobe);
        }
        foreach (Match card in skills)
            Assert.Contains("text Canvas/Skills/Skill_" + card.Groups[1].Value + "/Count: " + card.Groups[2].Value + "\n", HostRun.Show(after, 6));
    }

    [Fact]
    public void CategoryPackHoldsOnlyTheMissingItemsOfItsCategory()
    {
        // Every clothing item but the last is complete, so its pack can only hold the spacesuit.
        int[] owned = new int[66];
        int[] needed = { 2, 4, 6, 10, 15, 20, 30, 40, 50, 65, 80, 100 };
        // Items 15 to 26 get owned counts equal to their needed counts, 2 through 100, so only the
        // spacesuit is still short.
        Array.Copy(needed, 0, owned, 15, needed.Length);
        using HostRun host = HostRun.PastTutorials(strings: "\"ownedItems\":\"" + string.Join(",", owned) + "\"");
        string output = host.Run("wait 1\nclick ShopButton\nwait 1\nclick GearPacksTab\nwait 1\nclick BuyPack5\nwait 1\n"
            + "click PackButton\nwait 4\nshow");
        // The clothing pack holds a single card, the spacesuit, at 8 of 125.
        Assert.Contains("image Canvas/PackOpening/Card0/Gear: spacesuit\ntext Canvas/PackOpening/Card0/Count: 8 / 125", output);
        Assert.DoesNotContain("Card1", output);
    }

    [Fact]
    public void MysteryPackOfAPlayerWithAllGearHoldsOnlySkillCards()
    {
        using HostRun host = HostRun.PastTutorials(",\"gold\":500",
            "\"ownedItems\":\"" + string.Join(",", Enumerable.Repeat(999, 66)) + "\"");
        // With all 66 items at 999, the mixed pack can only draw skill cards.
        string output = host.Run("wait 1\nclick ShopButton\nwait 1\nclick BuyPack2\nwait 1\nclick PackButton\nwait 4\nshow");
        Assert.Matches(@"image Canvas/PackOpening/Card0: [A-Z_]+\ntext Canvas/PackOpening/Card0/Count: \d+\n", output);
        Assert.DoesNotContain("/Gear: ", output);
    }

    [Fact]
    public void RandomPackWhoseRowHoldsEveryOtherCategoryKeepsItsOwn()
    {
        // The hats pack turned to glasses and its offer still runs; the shoes pack turned to hats and its cooldown is over.
        string offer = DateTime.Now.AddHours(1).ToString("yyyy-MM-ddTHH:mm:ss");
        using HostRun host = HostRun.PastTutorials(",\"shopItem_4\":9,\"shopItem_7\":6",
            "\"limitedPacks\":\"4\",\"packLimitations\":\"" + offer + "\",\"packIds\":\"7\",\"packsExpiration\":\"2020-01-01T00:00:00\"");
        // Pack 4's offer ends an hour from now, and pack 7's cooldown ended in the past.
        string output = host.Run("wait 1\nclick ShopButton\nwait 1\nclick GearPacksTab\nwait 1\nshow");
        Assert.Contains("Pack4/Content: GLASSES pack", output);
        Assert.Contains("Pack7/Content: HATS pack", output);
        // Pack 7 is off its cooldown, so it can be bought.
        Assert.Contains("button Canvas/Shop/ShopCategories/GearPacksPanel/Pack7/BuyPack7\n", output);
    }

    [Theory]
    [InlineData(0, 0)]
    [InlineData(9, 0)]
    [InlineData(10, 1)]
    [InlineData(19, 1)]
    [InlineData(20, 2)]
    [InlineData(99, 2)]
    [InlineData(-1, 2)]
    public void GetTierFindsTheThresholdANumberIsUnder(int number, int tier)
    {
        // Returns the index of the first threshold the number is below: 19 is under 20, giving 1.
        // A number past every threshold, like 99, gives the last index, 2.
        Assert.Equal(tier, TierManager.GetTier(new float[] { 10, 20, 30 }, number));
    }

    [Fact]
    public void GetTierWithOneOrNoThresholds()
    {
        // With one threshold, even a number above it gives index 0, and with no thresholds the
        // result is -1.
        Assert.Equal(0, TierManager.GetTier(new float[] { 5 }, 50));
        Assert.Equal(-1, TierManager.GetTier(new float[0], 0));
        // The cumulative drop rates of the shop's items manager, as PackManager draws from them.
        float[] rates = { 40, 65, 80, 90, 96, 100 };
        // The cumulative rates 40, 65, 80, 90, 96 and 100 give bands 40, 25, 15, 10, 6 and 4 wide.
        // A number equal to a threshold falls in the next band: 40 gives 1 and 96 gives 5.
        Assert.Equal(0, TierManager.GetTier(rates, 39));
        Assert.Equal(1, TierManager.GetTier(rates, 40));
        Assert.Equal(4, TierManager.GetTier(rates, 95));
        Assert.Equal(5, TierManager.GetTier(rates, 96));
    }

    [Theory]
    [InlineData(1, 5)]
    [InlineData(2, 8)]
    [InlineData(4, 8)]
    public void PackGivesEveryCardOneAndSharesOutTheRest(int cards, int total)
    {
        Pack pack = new Pack(cards, total, PackType.RANDOM_GEAR);
        // The counts are only checked after FinishPacking has run.
        pack.FinishPacking();
        Assert.Equal(cards, pack.itemCount.Length);
        Assert.All(pack.itemCount, count => Assert.True(count >= 1));
        // Each card gets at least one copy and the remaining copies are shared out, so 2 cards and
        // 8 copies give 1 each plus 6 more, 8 in all.
        Assert.Equal(total, pack.itemCount.Sum());
    }
}
