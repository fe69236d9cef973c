/*
 * Scripts the game through HostRun with text commands (wait, press, hold, click, drag, type, focus
 * and show) and checks the snapshot that each show prints, picked by number with HostRun.Show,
 * plus the saved prefs read back after the run. The constants are script openings that tests
 * chain: tapping through a tutorial phase, getting past the tutorial into a match, switching the
 * AI off and casting the primary skill. The nested Rules class calls the reward, rank, score,
 * timer and equipment code directly in the shared InProcess collection.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The gameplay scene run through the host: launch, tutorial, match, joystick, skills, forfeit and
/// the debug panel; then the rules the match rests on, in process.
/// </summary>
public class GameplayTests
{
    const string Tap = "click TapToContinue\nwait 4.6\n";
    /// <summary>
    /// From a first launch: the tutorial's goal (hotkey G) ends it, and the debug panel's reset
    /// starts a match, whose intro runs about ten seconds.
    /// </summary>
    const string PastTutorial = "wait 3\npress G\nwait 3\nclick DebugSettings\nclick ResetLevel\n";
    /// <summary>
    /// AIPlaying is a toggle, so this turns the AI off only from its starting state; the debug
    /// panel is opened before the click and closed after it.
    /// </summary>
    const string AIOff = "wait 1\nclick DebugSettings\nclick AIPlaying\nclick DebugSettings\n";
    const string Cast = "click PrimarySkill\n";


    /// <summary>
    /// Reads x from a snapshot line such as player HomePlayer at (-4.20, 1.00, 0.00). The group
    /// takes the digits, minus signs and dots after the parenthesis, and the invariant culture
    /// reads the dot as the decimal point on any locale. A player missing from the snapshot gives
    /// an empty string, and Parse then throws.
    /// </summary>
    static float X(string show, string player)
    {
        return float.Parse(Regex.Match(show, "player " + player + @" at \(([-\d.]+)").Groups[1].Value, CultureInfo.InvariantCulture);
    }

    [Fact]
    public void LaunchOpensTheTutorialFirstAndTheMenuLater()
    {
        using HostRun host = new HostRun();
        // Snapshot 1 is taken on the splash at 0.5 s and snapshot 2 at 2 s, by which time a first
        // launch has moved on to the gameplay tutorial.
        string first = host.Run("wait 0.5\nshow\nwait 1.5\nshow\npress G\nwait 3");
        Assert.StartsWith("Splash", HostRun.Show(first, 1));
        Assert.Contains("sound menu music", HostRun.Show(first, 1));
        Assert.StartsWith("GamePlay", HostRun.Show(first, 2));
        Assert.Contains("text Canvas/Tutorial/TutorialText/Description: Welcome! Let's learn to play.", HostRun.Show(first, 2));
        // A second Run on the same host, after the tutorial has been ended, opens on the Menu.
        Assert.StartsWith("Menu", HostRun.Show(host.Run("wait 2\nshow"), 1));
    }

    [Fact]
    public void TutorialPhasesAdvanceOnTapAndAGoalEndsIt()
    {
        using HostRun host = new HostRun();
        // Snapshot 1 follows the first tap (joystick phase) and snapshot 2 four taps later (goal
        // phase). The goal is then scored by moving right and pressing Space. Snapshots 3 to 5 are
        // the end screen, the screen four seconds later and the menu after Skip.
        string output = host.Run("wait 3\n" + Tap + "show\n" + Tap + Tap + Tap + Tap + "show\nclick TapToContinue\nwait 1\n"
            + "hold D 0.7\npress Space\nwait 3\nshow\nwait 4\nshow\nclick Skip\nshow");
        string joystick = HostRun.Show(output, 1);
        Assert.Contains("Description: Move left and right with the joystick.", joystick);
        Assert.Contains("image Canvas/Overlay/Joystick/JoystickHandle", joystick);
        Assert.DoesNotContain("JumpButton", joystick);
        Assert.Contains("Description: Now score a goal!", HostRun.Show(output, 2));
        Assert.Contains("button Canvas/SkillButtons/PrimarySkill", HostRun.Show(output, 2));
        string end = HostRun.Show(output, 3);
        Assert.Contains("HomeScore: 1", end);
        Assert.DoesNotContain("Description", end);
        Assert.Contains("text Canvas/EndScreen/WinText: You win!", end);
        Assert.Contains("CoinReward: + 10", end);
        Assert.Contains("ShoeReward: + 16", end);
        Assert.Contains("HomeCharacter: face/ir, shoes/asset 92; zakladne/end screen/victory", end);
        Assert.Contains("HomeRating: 10", HostRun.Show(output, 4));
        Assert.StartsWith("Menu", HostRun.Show(output, 5));
    }

    [Fact]
    public void MatchAgainstTheComputerEndsWithRewards()
    {
        using HostRun host = new HostRun();
        // Snapshots 1 and 2 are the intro before and after an opponent is found, and 3 comes after
        // O. The AI is switched off before 4; A then W move and jump for 5; three G presses give
        // 6; O again leads to the end screen (7), and Skip to 8.
        string output = host.Run(PastTutorial + "wait 1\nshow\nwait 6\nshow\npress O\nwait 4\nshow\n"
            + "click DebugSettings\nclick AIPlaying\nclick DebugSettings\npress R\nwait 3\nshow\nhold A 0.3\npress W\nwait 0.2\nshow\npress G\npress G\npress G\nwait 0.5\nshow\npress O\nwait 4\nshow\nclick Skip\nwait 1\nshow");
        string intro = HostRun.Show(output, 1);
        Assert.Contains("text Canvas/Intro/SearchText: Searching for an opponent", intro);
        Assert.Contains("text Canvas/Intro/HomePanel/Rating: 10", intro);
        Assert.Contains("image Canvas/Intro/HomePanel/SkillPrimary: FREEZE_CHARACTER", intro);
        Assert.Contains("text Canvas/Intro/AwayPanel/Name: Ezekiel", intro);
        Assert.Contains("SearchText: Opponent found!", HostRun.Show(output, 2));
        // O left one second before the whistle; at time-up the draw gets 15 s more.
        string started = HostRun.Show(output, 3);
        Assert.DoesNotContain("Canvas/Intro", started);
        Assert.Contains("sound WHISTLE", started);
        Assert.Matches(@"Time: <color=red>0:1[345]</color>", started);
        Assert.True(X(started, "AwayPlayer") < 5);
        string moved = HostRun.Show(output, 5);
        // Holding A for 0.3 s must carry the home player more than half a unit left between
        // snapshots 4 and 5, and W leaves it with a y of 1.something.
        Assert.True(X(moved, "HomePlayer") < X(HostRun.Show(output, 4), "HomePlayer") - 0.5f);
        Assert.Matches(@"player HomePlayer at \([-\d.]+, 1\.", moved);
        string goal = HostRun.Show(output, 6);
        Assert.Contains("HomeScore: 3", goal);
        Assert.Contains("image Canvas/GoalPanel/GoalText/GoalImage: goal_player", goal);
        Assert.Contains("character Fans: no skin; celebrite", goal);
        Assert.InRange(X(goal, "HomePlayer"), -6, -4);
        Assert.Matches(@"ball at \([^)]*\) stopped", goal);
        string end = HostRun.Show(output, 7);
        Assert.Contains("WinText: You win!", end);
        Assert.Contains("CoinReward: + 12", end);
        Assert.Contains("RatingChange: +12", end);
        Assert.Contains("Coins: 272", HostRun.Show(output, 8));
        // Rating 22 is the 10 shown in the intro plus the +12 change on the end screen.
        Assert.Contains("\"rating\":22", host.Prefs());
        Assert.Contains("\"ach_progress\":\"2,4,0,0,33,0\"", host.Prefs());
    }

    [Fact]
    public void JoystickMovesAndJumpsThePlayer()
    {
        using HostRun host = new HostRun();
        // Judging by the asserts, a drag to -5.5 -1 pushes right, -7.5 -1 pushes left and -6.5 0
        // pushes up. Snapshots 2 and 3 are a second apart after release, so equal x means the
        // player stops once the joystick is let go.
        string output = host.Run("wait 3\n" + Tap + "drag Joystick -5.5 -1\nwait 0.5\nshow\nrelease Joystick\nwait 1\nshow\nwait 1\nshow\n"
            + "drag Joystick -7.5 -1\nwait 0.5\nrelease Joystick\nshow\n"
            + "click DebugSettings\nclick JoystickJump\nclick DebugSettings\ndrag Joystick -6.5 0\nwait 0.3\nshow");
        float right = X(HostRun.Show(output, 1), "HomePlayer");
        float stopped = X(HostRun.Show(output, 2), "HomePlayer");
        Assert.True(right > -4);
        Assert.Equal(stopped, X(HostRun.Show(output, 3), "HomePlayer"));
        Assert.True(X(HostRun.Show(output, 4), "HomePlayer") < stopped - 1);
        Assert.Matches(@"player HomePlayer at \([-\d.]+, 1\.", HostRun.Show(output, 5));
    }

    [Fact]
    public void ChosenSkillsAppearOnTheButtonsWorkAndLeaveTheInventory()
    {
        using HostRun host = new HostRun();
        string output = host.Run(PastTutorial + AIOff + "wait 10\nshow\nclick PrimarySkill\nwait 0.7\nshow\nwait 3\nshow\n"
            + "wait 1.5\nclick SecondarySkill\nwait 0.7\nshow\nwait 5.5\nshow");
        string start = HostRun.Show(output, 1);
        Assert.Contains("image Canvas/SkillButtons/PrimarySkill: FREEZE_CHARACTER", start);
        Assert.Contains("image Canvas/SkillButtons/SecondarySkill: BIG_GOAL", start);
        // The trailing newline pins the fill to exactly 0, so a fill such as 0.4 would not pass.
        Assert.Contains("image Canvas/SkillButtons/SecondarySkill/SecondaryCooldown: cooldown fill 0\n", start);
        string frozen = HostRun.Show(output, 2);
        Assert.Contains("sprite AwayPlayer/Ice(Clone): ice_big", frozen);
        Assert.Contains("button Canvas/SkillButtons/SecondarySkill (can't press)", frozen);
        Assert.Contains("sound ICE_SKILL", frozen);
        string cooling = HostRun.Show(output, 3);
        Assert.DoesNotContain("Ice(Clone)", cooling);
        Assert.Contains("SecondaryCooldown: cooldown fill 0.4", cooling);
        // BIG_GOAL stretches the away goal to 1.20 in y, and in snapshot 5, 5.5 s later, it is
        // back at 1.00.
        Assert.Matches(@"goal AwayGoal at \([^)]*\) scale \(1\.00, 1\.20", HostRun.Show(output, 4));
        Assert.Matches(@"goal AwayGoal at \([^)]*\) scale \(1\.00, 1\.00", HostRun.Show(output, 5));
        // These are per-skill inventory counts. In the second run only skill 2 is cast, and slot 0
        // stays at 3, where here it is 2; so each cast takes one from its own skill's count.
        Assert.Contains("\"abilities\":\"2,50,2,0,0,0,0,0,0,0\"", host.Prefs());

        // Only the second slot picked: its skill sits on the primary button and leaves the inventory.
        using HostRun second = HostRun.WithPrefs("", "\"selectedAbilities\":\"-1,2\"");
        Assert.Contains("image Canvas/SkillButtons/PrimarySkill: BIG_GOAL", second.Run(PastTutorial + AIOff + "wait 10\nshow\nclick PrimarySkill\nwait 1"));
        Assert.Contains("\"abilities\":\"3,50,2,0,0,0,0,0,0,0\"", second.Prefs());
    }

    /// <summary>
    /// The other eight skills, each picked alone and cast (Cast) before or after some play: what
    /// shows while it works, gone 8 s later (extra time stays). The frozen own goal keeps out the
    /// ball that the player, landed past it, pushes in.
    /// </summary>
    [Theory]
    [InlineData(1, Cast, @"sprite Ball/Ice\(Clone\): ice_small")]
    [InlineData(3, Cast, @"goal HomeGoal at \([^)]*\) scale \(1\.00, 0\.80")]
    [InlineData(4, Cast, @"player HomePlayer at \([^)]*\) scale \(0\.59")]
    [InlineData(5, Cast, @"player AwayPlayer at \([^)]*\) scale \(0\.(39|4[0-5])")]
    [InlineData(6, Cast + "hold D 0.7\npress Space\n", @"ball at \([-\d.]+, [1-9]\d\.")]
    [InlineData(7, Cast, @"Time: 1:2\d")]
    [InlineData(8, Cast + "press G\n", @"(?s)sprite Ball: ball_gold.*HomeScore: 2")]
    [InlineData(9, "hold D 0.5\npress W\nhold D 0.3\nwait 0.8\n" + Cast + "hold A 1.6\n", @"(?s)AwayScore: 0.*sprite HomeGoal/Net/Ice\(Clone\): ice_big")]
    public void EachSkillDoesItsEffectAndReverts(int ability, string play, string effect)
    {
        using HostRun host = HostRun.WithPrefs("", "\"selectedAbilities\":\"" + ability + ",-1\"");
        // Snapshot 1 is taken 1.2 s after the play and snapshot 2 eight seconds after that.
        string output = host.Run(PastTutorial + AIOff + "wait 14\n" + play + "wait 1.2\nshow\nwait 8\nshow");
        Assert.Matches(effect, HostRun.Show(output, 1));
        if (ability != (int)AbilityName.EXTRA_TIME) Assert.DoesNotMatch(effect, HostRun.Show(output, 2));
    }

    [Fact]
    public void LeavingTheAppForfeitsAMatchButNotTheTutorial()
    {
        using HostRun host = new HostRun();
        // Losing focus during the tutorial and coming back leaves the tutorial running with no end
        // screen; losing focus eleven seconds into the match ends it as a loss.
        string output = host.Run("wait 3\nfocus off\nfocus on\nshow\n" + PastTutorial + "wait 11\nfocus off\nshow");
        Assert.Contains("Description: Welcome! Let's learn to play.", HostRun.Show(output, 1));
        Assert.DoesNotContain("EndScreen", HostRun.Show(output, 1));
        string lost = HostRun.Show(output, 2);
        Assert.Contains("WinText: You lose!", lost);
        // The newline stops a reward of + 12, or any other that starts with 1, from passing.
        Assert.Contains("CoinReward: + 1\n", lost);
    }

    [Fact]
    public void DebugPanelEditsValuesTogglesAndHasHotkeys()
    {
        using HostRun host = new HostRun();
        // Snapshot 1 shows the panel's starting values. Snapshot 2 follows typing into Speed, its
        // right arrow and four toggles, with the panel closed and reopened. Snapshot 3 follows the
        // F and R hotkeys, 4 the P hotkey and 5 the ToMenu button.
        string output = host.Run(PastTutorial + "wait 11\nclick DebugSettings\nshow\ntype Speed 2\nclick Speed/RightArrow\nclick AIPlaying\n"
            + "click JumpingVersion\nclick ForcePush\nclick JoystickJump\nclick DebugSettings\nclick DebugSettings\nshow\nclick DebugSettings\n"
            + "press F\npress R\nshow\npress P\nwait 0.5\nshow\nclick DebugSettings\nclick ToMenu\nwait 1\nshow");
        string values = HostRun.Show(output, 1);
        Assert.Contains("input Canvas/DebugGameplay/SettingsPanel/Speed: 5.56", values);
        Assert.Contains("SettingsPanel/Gravity: 1\n", values);
        Assert.Contains("SettingsPanel/AIDelay: 0.5\n", values);
        string changed = HostRun.Show(output, 2);
        // A typed 2 plus one right-arrow click gives 3, so the arrow steps Speed by one.
        Assert.Contains("SettingsPanel/Speed: 3\n", changed);
        Assert.Contains("AIPlaying/Label: AI playing: | False", changed);
        Assert.Contains("JumpingVersion/Label: Jumping: |  ver. 1", changed);
        Assert.Contains("ForcePush/Label: Force push on: True", changed);
        Assert.Contains("JoystickJump/Label: JoyStick Jump: True", changed);
        string keys = HostRun.Show(output, 3);
        Assert.Contains("character Fans: no skin; celebrite", keys);
        Assert.Contains("ball at (0.00, 3.00, 0.00)", keys);
        Assert.Contains("sprite AwayPlayer/Ice(Clone): ice_big", HostRun.Show(output, 4));
        Assert.StartsWith("Menu", HostRun.Show(output, 5));
    }

    /// <summary>
    /// The rules under the match, run in process (Timer through the stand-in's frame loop).
    /// </summary>
    [Collection("InProcess")]
    public class Rules
    {
        /// <summary>
        /// Up to 3000 the rank is the rating divided by 200, rounded down (199 gives 0, 3000 gives
        /// 15). Above that the steps differ: 3500 gives 16 and 3501 already 17.
        /// </summary>
        [Theory]
        [InlineData(0, 0)]
        [InlineData(199, 0)]
        [InlineData(200, 1)]
        [InlineData(3000, 15)]
        [InlineData(3500, 16)]
        [InlineData(3501, 17)]
        public void RankFollowsTheRatingTiers(int rating, int rank)
        {
            Assert.Equal(rank, new RewardManager(rating).GetCurrentRank());
        }

        [Theory]
        [InlineData(0, true, 12, 17, 12)]
        [InlineData(0, false, 1, 2, 3)]
        [InlineData(1000, true, 29, 42, 7)]
        [InlineData(1000, false, 2, 4, -2)]
        public void RewardsGrowWithRankAndShrinkOnALoss(int rating, bool won, int coins, int exp, int ratingChange)
        {
            // Going from rating 0 to 1000 raises a win's coins from 12 to 29 and its experience
            // from 17 to 42, but cuts its rating change from +12 to +7; a loss at 1000 costs 2
            // points, where at 0 it still gains 3.
            RewardManager rewards = new RewardManager(rating);
            rewards.CalculateRewards(won, 3);
            Assert.Equal((coins, exp, ratingChange), (rewards.coinReward, rewards.expReward, rewards.ratingChange));
        }

        [Theory]
        [InlineData(1, 2, 0, false)]
        [InlineData(1, 1, 2, false)]
        [InlineData(2, 1, 1, true)]
        public void ScoreBoardCountsGoalsByTheIncrement(int increment, int home, int away, bool draw)
        {
            // The GameObject constructor registers the object with the shared engine, so the board
            // is destroyed at the end.
            ScoreBoard board = new GameObject("ScoreBoard").AddComponent<ScoreBoard>();
            board.goalIncrement = increment;
            for (int i = 0; i < home; i++) board.GoalScored(PlayerSide.HOME);
            for (int i = 0; i < away; i++) board.GoalScored(PlayerSide.AWAY);
            // Each goal adds the increment: with increment 2, one goal each gives 2 to 2, a draw.
            Assert.Equal((home * increment, away * increment), (board.homeGoals, board.awayGoals));
            Assert.Equal(draw, board.IsDraw());
            if (!draw) Assert.Equal(home > away ? PlayerSide.HOME : PlayerSide.AWAY, board.GetWinner());
            Object.Destroy(board.gameObject);
        }

        [Fact]
        public void TimerCountsDownWhileRunningTakesExtraTimeAndExpires()
        {
            Timer timer = null;
            Engine.Build(() => timer = new GameObject("Timer").AddComponent<Timer>());
            int changes = 0;
            bool expired = false;
            timer.OnTimeChanged = () => changes++;
            timer.OnTimeExpired = () => expired = true;
            timer.Init(2);
            Engine.Run(1.5f);
            // Without StartTimer nothing counts: 1.5 s after Init(2) the time is still 2, and the
            // change handler has run once.
            Assert.Equal((2, 1), (timer.GetRemainingTime(), changes));
            timer.StartTimer();
            Engine.Run(1);
            Assert.Equal(1, timer.GetRemainingTime());
            timer.AddTime(30);
            Assert.Equal(31, timer.GetRemainingTime());
            timer.AddTime(-31);
            // From 1, adding 30 gives 31 and taking 31 gives 0; isExpired is set at once, while
            // OnTimeExpired waits for the next frame run.
            Assert.True(timer.isExpired && !expired);
            Engine.Run(1);
            Assert.True(expired);
            timer.PauseTimer();
            Engine.Run(1);
            // After expiry the count goes below zero: the second after reaching 0 gives -1, and
            // the paused second adds nothing.
            Assert.Equal(-1, timer.GetRemainingTime());
            // Stopped and started again within a second, it still counts one a second.
            timer.StopTimer();
            timer.StartTimer();
            Engine.Run(2);
            Assert.Equal(-3, timer.GetRemainingTime());
            Object.Destroy(timer.gameObject);
            // Destroy only queues the object, so a frame is run to remove it.
            Engine.Frame();
        }

        [Fact]
        public void EquipSumsTheFirstFourAttributesOfItsItems()
        {
            Item hat = new Item("test hat") { attributes = new[] { 1, 0, 2, 0, 9 } };
            Item shoe = new Item("test shoe") { attributes = new[] { 3, 1, 0, 0 } };
            // Only the first four attributes count, so the hat's fifth value, 9, is dropped, and
            // null slots add nothing: 1+3, 0+1, 2+0 and 0+0.
            Assert.Equal(new[] { 4, 1, 2, 0 }, new Equip(new[] { hat, null, null, null, shoe }).GetStats());
            Assert.Equal(new int[4], new Equip().GetStats());
        }
    }
}
