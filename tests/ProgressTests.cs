/*
 * Plays the game through HostRun scripts of clicks, key presses, waits and show commands, then
 * reads the text snapshots that each show prints to check missions, achievements and battlepass
 * tiers; the last tests call DataLoader, Achievement and PlayerData directly. Scripts are built
 * from shared fragments: NewPlayer plays through both tutorials, and WinMatch wins a match so that
 * missions and achievements have progress. A later host.Run on the same host starts from the saved
 * player data, so the tests use it to check what survives a relaunch. The helpers parse snapshot
 * lines of the form "kind path: value". Because the class is in the "InProcess" collection, xUnit
 * runs it one test at a time with the other classes in that collection.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Missions, achievements and the battlepass through the host, and the rules
/// they rest on through the game's own classes.
/// </summary>
[Collection("InProcess")]
public class ProgressTests
{
    /// <summary>
    /// One tutorial step: each copy clicks the tap-to-continue prompt, then waits 5 so the next
    /// prompt is up before the next click.
    /// </summary>
    const string Tap = "click TapToContinue\nwait 5\n";
    // A new player: the gameplay tutorial (tapped through, then a goal ends it) and the menu
    // tutorial, whose rewards phase ends on opening the missions; back in the menu, its last phase
    // waits for Play.
    const string NewPlayer = "wait 3\n" + Tap + Tap + Tap + Tap + Tap + Tap + "press G\nwait 4\nclick Skip\nwait 3\n" + Tap + Tap + Tap + Tap
        + "click MissionsButton\nwait 1\nclick BackButton\nwait 1\n";
    // A match won with the goal hotkey, then back to the menu.
    const string WinMatch = "click PlayButton\nwait 1\nclick PlayMatch\nwait 8\npress G\nwait 3\npress G\nwait 3\npress G\nwait 3\n"
        + "press G\nwait 3\npress G\nwait 3\npress O\nwait 3\nclick Skip\nwait 3\n";

    /// <summary>
    /// Returns the value of the first snapshot line of the given kind whose path ends with the
    /// given suffix, so "MissionRow1/Description" finds a line like "text
    /// Canvas/.../MissionRow1/Description: Log in 1 time(s)".
    /// </summary>
    static string Value(string show, string path, string kind = "text")
    {
        // The \S* lets any path prefix stand before the escaped suffix, and the Multiline anchors
        // tie the whole match to a single snapshot line.
        Match match = Regex.Match(show, "^" + kind + " \\S*" + Regex.Escape(path) + ": (.*)$", RegexOptions.Multiline);
        // A missing line fails with the whole snapshot in the message, which shows the paths that
        // were actually printed.
        Assert.True(match.Success, path + " not shown in:\n" + show);
        return match.Groups[1].Value;
    }

    /// <summary>
    /// Only the first space-separated token is parsed, so a value of "3 / 10" gives 3; a value that
    /// does not start with an integer throws FormatException.
    /// </summary>
    static int Number(string show, string path) => int.Parse(Value(show, path).Split(' ')[0]);

    static int Coins(string show) => Number(show, "TopPanel/CoinBar/Coins");

    static int Exp(string show) => Number(show, "TopPanel/ExpBar/Experience");

    /// <summary>
    /// The pattern must end right after the name, so a "(can't press)" suffix, or a longer name
    /// that only starts with it, does not count as pressable.
    /// </summary>
    static bool Pressable(string show, string name) => Regex.IsMatch(show, "^button \\S*/" + name + "$", RegexOptions.Multiline);

    /// <summary>
    /// Builds 19 comma-separated flags for missionsPassed, with "False" at each listed index and
    /// "True" everywhere else; Used(0, 1, 2) gives "False,False,False,True,...,True".
    /// </summary>
    static string Used(params int[] unused) => string.Join(",", Enumerable.Range(0, 19).Select(i => unused.Contains(i) ? "False" : "True"));

    [Fact]
    public void MissionsAreClaimedForTheirRewardsThenTheBigRewardAndAreKept()
    {
        using HostRun host = new HostRun();
        // Five show commands: after the F1 to F4 presses and a reopen (full), after the first
        // claim (first), after all four claims (all), during the big reward's pack opening, and
        // after its prizes are claimed.
        string output = host.Run(NewPlayer + WinMatch + "click MissionsButton\nwait 1\npress F1\npress F2\npress F3\npress F4\n"
            + "click BackButton\nwait 1\nclick MissionsButton\nwait 1\nshow\nclick MissionReward1\nwait 1\nshow\n"
            + "click MissionReward2\nclick MissionReward3\nclick MissionReward4\nwait 1\nshow\n"
            + "click ClaimBigReward\nwait 1\nclick PackButton\nwait 4\nshow\nclick ClaimPrizes\nwait 2\nshow");
        string full = HostRun.Show(output, 1), first = HostRun.Show(output, 2), all = HostRun.Show(output, 3);
        // These are the totals before any claim; the loop adds each mission's reward to one of
        // them.
        int coins = Coins(full), exp = Exp(full);
        for (int i = 1; i <= 4; i++)
        {
            Assert.DoesNotContain("[x]", Value(full, "MissionRow" + i + "/Description"));
            Assert.True(Pressable(full, "MissionReward" + i));
            Assert.False(Pressable(all, "MissionReward" + i));
            int reward = Number(full, "MissionReward" + i + "/RewardContent/RewardText");
            // The reward icon decides whether a mission's reward counts toward coins or
            // experience.
            if (Value(full, "MissionReward" + i + "/RewardContent/RewardIcon", "image") == "coin") coins += reward;
            else exp += reward;
            // A claimed row gets a new mission, so its preview image must change.
            Assert.NotEqual(Value(full, "MissionRow" + i + "/Preview", "image"), Value(all, "MissionRow" + i + "/Preview", "image"));
        }
        Assert.Equal("1 / 4", Value(first, "CompleteMissions"));
        // Coins and experience are compared as a sum because the first mission's reward may be
        // either one.
        Assert.True(Coins(first) + Exp(first) > Coins(full) + Exp(full));
        // After all four claims, the totals must be the starting totals plus exactly the four
        // shown rewards.
        Assert.Equal((coins, exp), (Coins(all), Exp(all)));
        // The four replacement missions must all have different previews.
        Assert.Equal(4, Enumerable.Range(1, 4).Select(i => Value(all, "MissionRow" + i + "/Preview", "image")).Distinct().Count());
        Assert.True(Pressable(all, "ClaimBigReward"));
        Assert.Contains("text Canvas/PackOpening/Card0/Count:", HostRun.Show(output, 4));
        string after = HostRun.Show(output, 5);
        // Right after the big reward is claimed, its timer reads just under two hours.
        Assert.Matches("^1h, 59min, [0-9]+s$", Value(after, "RewardTime"));
        Assert.False(Pressable(after, "ClaimBigReward"));

        // The relaunch must keep the replacement missions and the claimed rewards.
        string again = HostRun.Show(host.Run("wait 2\nclick MissionsButton\nwait 1\nshow"), 1);
        for (int i = 1; i <= 4; i++)
            Assert.Equal(Value(all, "MissionRow" + i + "/Description"), Value(again, "MissionRow" + i + "/Description"));
        Assert.Equal((coins, exp), (Coins(again), Exp(again)));
    }

    [Fact]
    public void AnAchievementTierIsClaimedForCoinsAndExperienceAndKeepsTheLeftover()
    {
        using HostRun host = new HostRun();
        // The achievements screen is opened, left and opened again before the snapshot, then
        // Achievement2 is clicked to claim its tier.
        string output = host.Run(NewPlayer + WinMatch + "click AchievementsButton\nwait 1\nclick BackButton\nwait 1\n"
            + "click AchievementsButton\nwait 1\nshow\nclick Achievement2\nwait 1\nshow");
        string before = HostRun.Show(output, 1), after = HostRun.Show(output, 2);
        Assert.Equal(6, Regex.Matches(before, "^text \\S*/Achievement\\d/Title: ", RegexOptions.Multiline).Count);
        Assert.Equal("Score goals", Value(before, "Achievement2/Title"));
        // The won match scored at least the first tier's target of 5 goals, so the tier can be
        // claimed.
        int goals = Number(before, "Achievement2/ProgressBarPanel/ProgressText");
        Assert.True(goals >= 5);
        Assert.Equal(Coins(before) + 100, Coins(after));
        Assert.Equal(Exp(before) + 50, Exp(after));
        // Progress beyond the target carries over toward the next target of 10; with 7 goals, the
        // text becomes "2 / 10".
        Assert.Equal((goals - 5) + " / 10", Value(after, "Achievement2/ProgressBarPanel/ProgressText"));
        // The next tier pays 150 coins and 75 experience, up from 100 and 50.
        Assert.Equal("150", Value(after, "Achievement2/RewardPanel/CoinReward"));
        Assert.Equal("75", Value(after, "Achievement2/RewardPanel/ExpReward"));
        Assert.False(Pressable(after, "Achievement2"));
        Assert.Equal("achievement panel", Value(after, "Achievement2", "image"));

        // After the relaunch, the leftover progress and the new tier are still in place.
        string again = HostRun.Show(host.Run("wait 2\nclick AchievementsButton\nwait 1\nshow"), 1);
        Assert.Equal((goals - 5) + " / 10", Value(again, "Achievement2/ProgressBarPanel/ProgressText"));
        Assert.Equal("150", Value(again, "Achievement2/RewardPanel/CoinReward"));
    }

    [Fact]
    public void ReachedBattlepassTiersAreClaimedOnceForCoinsOrAPack()
    {
        using HostRun host = new HostRun();
        // After the four F presses, the first snapshot is the main menu, then the pass before
        // claims, after claiming tier 1, after claiming tier 5, and the main menu once the tier 5
        // pack is opened.
        string output = host.Run(NewPlayer + WinMatch + "press F\npress F\npress F\npress F\nwait 1\nshow\n"
            + "click BattlepassButton\nwait 1\nshow\nclick ClaimTier1\nwait 1\nshow\nclick ClaimTier5\nwait 1\nshow\n"
            + "click PackButton\nwait 4\nclick ClaimPrizes\nwait 1\nclick BackButton\nwait 1\nshow");
        string main = HostRun.Show(output, 1), pass = HostRun.Show(output, 2);
        int exp = Exp(main);
        // Experience from 371 to 495 places the pass between tier 5 and tier 6 of 20, so tiers 1
        // to 5 are claimable and tier 6 is not.
        Assert.InRange(exp, 371, 495);
        Assert.Matches("^5\\.\\d+ of 20$", Value(pass, "ProgressBar", "slider"));
        Assert.True(Enumerable.Range(1, 5).All(i => Pressable(pass, "ClaimTier" + i)));
        Assert.False(Pressable(pass, "ClaimTier6"));
        // Tier 1 pays 20 coins, while tier 5 shows a pack overlay and pays a pack instead.
        Assert.Equal("20", Value(pass, "Tier1/Reward/Coins/RewardText"));
        Assert.Contains("image Canvas/Battlepass/ScrollView/Content/Tier5/Reward/PackOverlay:", pass);
        Assert.False(Pressable(HostRun.Show(output, 3), "ClaimTier1"));
        // Claiming tier 5 opens the pack screen instead of paying coins.
        Assert.Contains("button Canvas/PackOpening/PackButton\n", HostRun.Show(output, 4));
        // Only tier 1 paid coins, so the total is exactly 20 above the main menu's.
        Assert.Equal(Coins(main) + 20, Coins(HostRun.Show(output, 5)));

        string again = HostRun.Show(host.Run("wait 2\nclick BattlepassButton\nwait 1\nshow"), 1);
        Assert.False(Pressable(again, "ClaimTier1") || Pressable(again, "ClaimTier5"));
        Assert.True(Pressable(again, "ClaimTier2"));
        // Claimed tiers stay locked after the relaunch and show the "tier claimed" overlay, while
        // unclaimed tier 2 stays claimable.
        Assert.Equal("tier claimed", Value(again, "Tier1/GreenOverlay", "image"));
    }

    [Fact]
    public void AFullyClaimedPassStartsANewCycleOnTheNextLaunch()
    {
        // All 20 tiers are claimed and the experience is high. PastTutorials takes number fields,
        // written with a leading comma, then string fields.
        string claimed = string.Join(",", Enumerable.Repeat("True", 20));
        using HostRun host = HostRun.PastTutorials(",\"exp\":10000", "\"battlepassTiers\":\"" + claimed + "\"");
        string show = HostRun.Show(host.Run("wait 2\nclick BattlepassButton\nwait 1\nshow"), 1);
        // On launch the pass resets: no tier shows a claimed overlay, tier 1 cannot be claimed,
        // and the saved cycle count becomes 1.
        Assert.DoesNotContain("GreenOverlay", show);
        Assert.False(Pressable(show, "ClaimTier1"));
        Assert.Contains("\"cycle\":1", host.Prefs());
    }

    [Fact]
    public void TheFourthClaimUnlocksTheBigRewardAlsoAfterARestart()
    {
        using HostRun host = HostRun.PastTutorials(",\"bigRewardProgress\":3", "\"missionsActive\":\"3,4,7,10\",\"missionsProgress\":\"0,3,0,0\","
            + "\"missionsPassed\":\"" + Used(0, 1, 2, 5, 6, 8, 9, 11, 12, 13, 14, 15, 16, 17, 18) + "\"");
        // The big reward progress starts at 3, and the mission in slot 2 has progress 3 and can be
        // claimed, so claiming it is the fourth claim.
        Assert.True(Pressable(HostRun.Show(host.Run("wait 2\nclick MissionsButton\nwait 1\nclick MissionReward2\nwait 1\nshow"), 1), "ClaimBigReward"));
        // A new run on the same host must still offer the big reward.
        Assert.True(Pressable(HostRun.Show(host.Run("wait 2\nclick MissionsButton\nwait 1\nshow"), 1), "ClaimBigReward"));
    }

    [Fact]
    public void AClaimedMissionIsReplacedByOneOfATypeNotOnScreen()
    {
        // Only the login type is off screen; skill missions 1 and 2 are unused but their type is shown.
        for (int run = 0; run < 4; run++)
        {
            using HostRun host = HostRun.PastTutorials("", "\"missionsActive\":\"3,4,7,10\",\"missionsProgress\":\"0,3,0,0\",\"missionsPassed\":\"" + Used(0, 1, 2) + "\"");
            // The setup is repeated four times because exactly one mission can take the freed
            // slot, so every draw must give the login mission.
            string show = HostRun.Show(host.Run("wait 2\nclick MissionsButton\nwait 1\nclick MissionReward2\nwait 1\nshow"), 1);
            Assert.Equal("Log in 1 time(s)", Value(show, "MissionRow2/Description"));
        }
    }

    [Fact]
    public void DataLoaderSkipsTheHeaderAndLeavesMissingColumnsZero()
    {
        // With a header and two columns, the short line "3" leaves its second value at 0, and the
        // rows array has a third entry that stays null.
        float[][] rows = DataLoader.LoadData(new TextAsset("a,b\n1,2.5\n3"), 2, true);
        Assert.Equal(new float[] { 1, 2.5f }, rows[0]);
        Assert.Equal(new float[] { 3, 0 }, rows[1]);
        Assert.Null(rows[2]);
        // Without a header, the first line is data.
        Assert.Equal(new float[] { 7, 8 }, DataLoader.LoadData(new TextAsset("7,8"), 2, false)[0]);
        // A line with more values than the column count overruns the row array.
        Assert.Throws<IndexOutOfRangeException>(() => DataLoader.LoadData(new TextAsset("a\n1,2"), 1, true));
    }

    [Fact]
    public void AchievementTiersMultiplyTargetAndRewardsAndUpgradeMovesOneTier()
    {
        // The row gives the type, target, coin and experience rewards, and three growth factors.
        // The second constructor argument is the starting progress, and the third is the tier.
        float[] row = { 3, 2, 150, 75, 2, 1.5f, 1.5f };
        Achievement achievement = new Achievement(row, 1, 0);
        Assert.Equal((AchievementType.BOUGHT_GEAR, 2, 150, 75, 1), (achievement.type, achievement.target, achievement.coinReward, achievement.expReward, achievement.progress));
        // Each Upgrade must leave the achievement equal to one built directly at that tier.
        for (int tier = 1; tier <= 2; tier++)
        {
            achievement.Upgrade();
            Achievement loaded = new Achievement(row, 0, tier);
            Assert.Equal(tier, achievement.GetTier());
            Assert.Equal((loaded.target, loaded.coinReward, loaded.expReward), (achievement.target, achievement.coinReward, achievement.expReward));
        }
        // After two upgrades the target doubles twice, 2 to 8, and both rewards grow by 1.5 twice
        // and are cut to whole numbers: 150 gives 337.5, stored as 337, and 75 gives 168.75,
        // stored as 168.
        Assert.Equal((8, 337, 168), (achievement.target, achievement.coinReward, achievement.expReward));
    }

    [Fact]
    public void OneArgumentMissionProgressReachesTheActiveMissionOfItsType()
    {
        // The temporary folder makes PlayerData save its playerprefs.json where the test can read
        // it, away from any other test's files.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        PlayerData data = PlayerData.GetData();
        // The test changes the object that GetData returns, so the original missions and progress
        // are put back in the finally block.
        int[] missions = data.activeMissions, progress = data.activeMissionsProgress;
        try
        {
            data.activeMissions = new[] { 0, 6, 9, 18 };
            data.activeMissionsProgress = new int[4];
            data.AddMissionProgress(MissionType.SCORE_GOALS);
            data.AddMissionProgress(MissionType.WIN_GAMES);
            data.AddMissionProgress(MissionType.WIN_GAMES);
            data.AddMissionProgress(MissionType.BUY_SKILLPACK);
            data.AddMissionProgress(MissionType.LOGIN);
            data.AddMissionProgress(MissionType.USE_SKILLS);
            data.AddMissionProgress(MissionType.PLAY_GAMES);
            // Types with no active mission add nothing, so the seven calls add five points in
            // total, and one slot gets two.
            Assert.Equal(new[] { 1, 1, 2, 1 }, data.activeMissionsProgress);
            // Progress is saved to disk at the time of each call, not only in memory.
            Assert.Contains("\"missionsProgress\":\"1,1,2,1\"", File.ReadAllText(Path.Combine(Application.persistentDataPath, "playerprefs.json")));
        }
        finally
        {
            data.activeMissions = missions;
            data.activeMissionsProgress = progress;
        }
    }
}
