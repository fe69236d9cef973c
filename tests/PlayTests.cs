/*
 * Drives skill picking, the Play screen and the leaderboard through HostRun, reading values back
 * from scene dumps and from the saved generatedPlayers.json. Names maps a rank to its block of
 * lines in Names.txt, so a test can check that a rank's generated players are exactly those names.
 * Further tests call NumberFormatter.RoundToFive directly, without the host.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

/// <summary>
/// Skills selection, Play and the leaderboard through the host, and the rules
/// they rest on.
/// </summary>
public class PlayTests
{
    /// <summary>
    /// This prefix opens the Play screen after the menu has loaded. ToLeaderboard adds opening the
    /// leaderboard and showing it.
    /// </summary>
    const string ToPlay = "wait 2\nclick PlayButton\nwait 1\n";
    const string ToLeaderboard = ToPlay + "click LeaderboardButton\nwait 1\nshow\n";

    /// <summary>
    /// A host on a new data folder, past both tutorials, with the given rating.
    /// </summary>
    static HostRun Fresh(int rating = 0)
    {
        // The rating goes in with a leading comma, because PastTutorials appends extra ints
        // straight after its own.
        return HostRun.PastTutorials(",\"rating\":" + rating);
    }

    static string Value(string show, string path)
    {
        // A line matches when it starts with a word (the element kind) and a space, then any path
        // ending in the given one, then ": ". So "Play/League" also matches "Canvas/Play/League".
        Match match = Regex.Match(show, "(?m)^\\w+ \\S*" + Regex.Escape(path) + ": (.*)$");
        Assert.True(match.Success, path + " not shown in:\n" + show);
        return match.Groups[1].Value;
    }

    /// <summary>
    /// The leaderboard's rows: place, rating, name and whether highlighted.
    /// </summary>
    static (int place, int rating, string name, bool highlighted)[] Rows(string show)
    {
        // A row is four consecutive lines: the row image, then place, rating (which can be
        // negative) and name. A row counts as highlighted when its image is league_row_player.
        return Regex.Matches(show, "LeagueRow(\\d+): (\\S+)\\n.*Place: (\\d+)\\n.*Rating: (-?\\d+)\\n.*Name: (.*)\\n")
            .Select(r => (int.Parse(r.Groups[3].Value), int.Parse(r.Groups[4].Value), r.Groups[5].Value, r.Groups[2].Value == "league_row_player"))
            .ToArray();
    }

    static JArray Saved(HostRun host, int rank)
    {
        // Each rank's generated players sit in the file under a key such as "Rank_0".
        return (JArray)JObject.Parse(File.ReadAllText(Path.Combine(host.DataFolder, "generatedPlayers.json")))["Rank_" + rank];
    }

    static string[] Names(int rank)
    {
        string[] names = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "Names.txt")).Split('\n');
        // Each rank owns a 50-line block, and the block's first line is left out. For rank 1 that
        // is indexes 51 to 99, giving 49 names, and the player makes up the 50th row.
        return names.Skip(rank * 50 + 1).Take(49).ToArray();
    }

    [Fact]
    public void PickingDeselectingAndTheShopAreKeptForTheNextMatch()
    {
        using HostRun host = Fresh();
        // Both picks are cleared, then FREEZE_BALL and BIG_GOAL are picked. Slot 2 is then cleared
        // again: FIREBALL is tried with none owned, and FREEZE_CHARACTER is picked. Finally
        // FIREBALL's Shop button is pressed.
        string output = host.Run(ToPlay + "click PlaySkill1\nwait 1\nshow\n"
            + "click Picked1/Deselect\nclick Picked2/Deselect\nclick Skill_FREEZE_BALL/Card\nclick Skill_BIG_GOAL/Card\nshow\n"
            + "click Picked2/Deselect\nclick Skill_FIREBALL/Card\nclick Skill_FREEZE_CHARACTER/Card\nshow\nclick Skill_FIREBALL/Shop\nwait 1\nshow");
        string start = HostRun.Show(output, 1), two = HostRun.Show(output, 2), swapped = HostRun.Show(output, 3);
        Assert.Equal("FREEZE_CHARACTER", Value(start, "Picked1/Card"));
        Assert.Equal("BIG_GOAL", Value(start, "Picked2/Card"));
        Assert.Equal("50", Value(start, "Skill_FREEZE_BALL/Count"));
        Assert.Equal("0", Value(start, "Skill_FIREBALL/Count"));
        Assert.Contains("button Canvas/Skills/Skill_FIREBALL/Shop\n", start);
        Assert.DoesNotContain("Skill_FREEZE_BALL/Shop", start);
        Assert.Contains("Skill_FREEZE_BALL/Card (can't press)", start);
        // A skill the player owns none of lies under its shadow and can't be picked.
        Assert.Contains("Skill_FIREBALL/Card (can't press)", start);
        // This is the refused tap on FIREBALL while slot 2 was empty.
        Assert.Contains("? Canvas/Skills/Skill_FIREBALL/Card can't be tapped", output);
        Assert.Equal("FREEZE_BALL", Value(two, "Picked1/Card"));
        Assert.Equal("BIG_GOAL", Value(two, "Picked2/Card"));
        Assert.Contains("Skill_FREEZE_CHARACTER/Card (can't press)", two);
        Assert.Equal("FREEZE_CHARACTER", Value(swapped, "Picked2/Card"));
        Assert.Contains("Skill_BIG_GOAL/Card (can't press)", swapped);
        Assert.Contains("Canvas/Shop/", HostRun.Show(output, 4));

        // A new launch shows the choice was saved, and the match intro uses the same two skills.
        output = host.Run(ToPlay + "show\nclick PlayMatch\nwait 1\nshow");
        Assert.Equal("FREEZE_BALL", Value(HostRun.Show(output, 1), "PlaySkill1/Card"));
        Assert.Equal("FREEZE_CHARACTER", Value(HostRun.Show(output, 1), "PlaySkill2/Card"));
        Assert.Equal("FREEZE_BALL", Value(HostRun.Show(output, 2), "Intro/HomePanel/SkillPrimary"));
        Assert.Equal("FREEZE_CHARACTER", Value(HostRun.Show(output, 2), "Intro/HomePanel/SkillSecondary"));
    }

    [Fact]
    public void PlayShowsTheLeagueAndMeetsAnOpponentFromTheLeaderboard()
    {
        using HostRun host = Fresh();
        string output = host.Run(ToLeaderboard + "click BackButton\nwait 1\nshow\nclick PlayMatch\nwait 1\nshow");
        string[] names = Rows(HostRun.Show(output, 1)).Select(r => r.name).ToArray();
        Assert.Equal("Bronze1", Value(HostRun.Show(output, 2), "Play/League"));
        string match = HostRun.Show(output, 3);
        Assert.StartsWith("GamePlay", match);
        Assert.Equal("Player", Value(match, "Intro/HomePanel/Name"));
        Assert.Contains(Value(match, "Intro/AwayPanel/Name"), names);
    }

    /// <summary>
    /// The cases are 199 to Bronze1, 1000 to Silver2, 3400 to Platinum4, and 3501 to Master with no
    /// division.
    /// </summary>
    [Theory]
    [InlineData(199, "Bronze1")]
    [InlineData(1000, "Silver2")]
    [InlineData(3400, "Platinum4")]
    [InlineData(3501, "Master")]
    public void TheLeagueLabelHasTheDivisionBelowTheTopRank(int rating, string label)
    {
        using HostRun host = Fresh(rating);
        Assert.Equal(label, Value(HostRun.Show(host.Run(ToPlay + "show"), 1), "Play/League"));
    }

    [Fact]
    public void TheLeaderboardIsMadeSavedAndKeptAcrossLaunches()
    {
        using HostRun host = Fresh();
        var first = Rows(HostRun.Show(host.Run(ToLeaderboard), 1));
        Assert.Equal(Enumerable.Range(1, 50), first.Select(r => r.place));
        // The ratings must already be in descending order.
        Assert.Equal(first.Select(r => r.rating).OrderByDescending(r => r), first.Select(r => r.rating));
        var player = Assert.Single(first, r => r.highlighted);
        Assert.Equal(("Player", 0), (player.name, player.rating));
        JArray saved = Saved(host, 0);
        Assert.Equal(Names(0), saved.Select(p => (string)p["playerName"]));

        var second = Rows(HostRun.Show(host.Run(ToLeaderboard), 1));
        // A relaunch reuses the same players instead of generating new ones. Each rating may drift
        // by at most 3 in either direction.
        Assert.Equal(first.Select(r => r.name).OrderBy(n => n), second.Select(r => r.name).OrderBy(n => n));
        foreach (JToken before in saved)
        {
            int after = (int)Saved(host, 0).Single(p => (string)p["playerName"] == (string)before["playerName"])["rating"];
            Assert.InRange(after - (int)before["rating"], -3, 3);
        }
    }

    /// <summary>
    /// Worked cases: rating 0 gives rank 0 with ratings in [0, 200). Rating 1000 gives rank 5 in
    /// [1000, 1200). Rating 4000 gives rank 17 in [3500, 7500). The upper bound is checked as high
    /// - 1.
    /// </summary>
    [Theory]
    [InlineData(0, 0, 0, 200)]
    [InlineData(1000, 5, 1000, 1200)]
    [InlineData(4000, 17, 3500, 7500)]
    public void GeneratedPlayersAreOfThePlayersRankAndDriftWithinIt(int rating, int rank, int low, int high)
    {
        using HostRun host = Fresh(rating);
        host.Run("wait 2");
        Assert.Equal(Names(rank), Saved(host, rank).Select(p => (string)p["playerName"]));
        Assert.All(Saved(host, rank), p => Assert.InRange((int)p["rating"], low, high - 1));
        host.Run("wait 2");
        Assert.All(Saved(host, rank), p => Assert.InRange((int)p["rating"], low, high - 1));
    }

    [Fact]
    public void ARatingThatChangesTheRankGivesThatRanksPlayers()
    {
        using HostRun host = Fresh(100);
        // R lifts the rating from 100 to 200, which moves the player into rank 1.
        host.Run("wait 2\npress R\n");
        var rows = Rows(HostRun.Show(host.Run(ToLeaderboard), 1));
        // The rank-0 players stay saved, while the leaderboard now lists rank 1's names.
        Assert.Equal(Names(0), Saved(host, 0).Select(p => (string)p["playerName"]));
        Assert.Equal(Names(1).Append("Player").OrderBy(n => n), rows.Select(r => r.name).OrderBy(n => n));
        Assert.Equal(200, Assert.Single(rows, r => r.highlighted).rating);
    }

    [Theory]
    [InlineData(40, 40)]
    [InlineData(42, 40)]
    [InlineData(43, 45)]
    [InlineData(47, 45)]
    [InlineData(48, 50)]
    [InlineData(-7, 0)]
    public void RoundToFiveGoesByTheLastDigit(int number, int rounded)
    {
        // The last digit decides: 0 to 2 go down, 3 to 7 go to 5, and 8 or 9 go up. -7 gives 0.
        // The int, float and double forms must agree.
        Assert.Equal(rounded, NumberFormatter.RoundToFive(number));
        Assert.Equal(rounded, NumberFormatter.RoundToFive((float)number));
        Assert.Equal(rounded, NumberFormatter.RoundToFive((double)number));
    }

    /// <summary>
    /// Fractions count toward the ending: 42.5 still goes down to 40, and 47.5 up to 50. 2.9 falls
    /// short of 3 and gives 0, while 3.1 gives 5.
    /// </summary>
    [Theory]
    [InlineData(42.5, 40)]
    [InlineData(47.5, 50)]
    [InlineData(2.9, 0)]
    [InlineData(3.1, 5)]
    public void RoundToFiveCountsFractionalEndings(double number, int rounded)
    {
        Assert.Equal(rounded, NumberFormatter.RoundToFive((float)number));
        Assert.Equal(rounded, NumberFormatter.RoundToFive(number));
    }
}
