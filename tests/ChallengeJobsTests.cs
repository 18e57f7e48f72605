// One test per challenge and online job (CH1-CH11), run from the start through the example's scene and host as the
// command files do: keys and pad buttons, frames, and the host's flight, hazards and collisions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Parse;
using UnityEngine;
using Xunit;

public class ChallengeJobsTests
{
    /// <summary>Continue, down, leaderboard, next view, previous view, pause, back, right: per platform.</summary>
    private static readonly Dictionary<CustomRuntimePlatforms, string[]> Keys = new Dictionary<CustomRuntimePlatforms, string[]>
    {
        { CustomRuntimePlatforms.Standalone, new[] { "Return", "DownArrow", "L", "E", "Q", "Escape", "Backspace", "RightArrow" } },
        { CustomRuntimePlatforms.PS4, new[] { "Pad.Cross", "Pad.Down", "Pad.Triangle", "Pad.R1", "Pad.L1", "Pad.Start", "Pad.Circle", "Pad.Right" } },
        { CustomRuntimePlatforms.XBox, new[] { "Pad.A", "Pad.Down", "Pad.Y", "Pad.RB", "Pad.LB", "Pad.Start", "Pad.B", "Pad.Right" } }
    };

    /// <summary>
    /// Press indexes Keys with this field, and ToChallengeModes sets it. A test that presses keys
    /// without first going through ToChallengeModes uses the platform left by the previous test.
    /// </summary>
    private static CustomRuntimePlatforms platform;

    /// <summary>
    /// Each call gives a new, unused path that is not created here. Game.Start keeps the game's
    /// save files there, PlayerPrefs.txt among them, so tests do not share saves. Ch10 creates the
    /// directory itself so it can write a save file before the game starts.
    /// </summary>
    private static string NewDir()
    {
        return Path.Combine(Path.GetTempPath(), "ch-jobs-" + Path.GetRandomFileName());
    }

    /// <summary>
    /// key indexes the platform's row in Keys: 0 continue, 1 down, 2 leaderboard, 3 next view, 4
    /// previous view, 5 pause, 6 back, 7 right. The frames are run after the press, so the game has
    /// reacted before the next step.
    /// </summary>
    private static void Press(int key, int frames = 0)
    {
        GameHost.Press(Keys[platform][key]);
        GameHost.RunFrames(frames);
    }

    /// <summary>Boots on p (the Parse server holding this game's version) and goes through the lobby to the type carousel.</summary>
    private static void ToChallengeModes(string dir, CustomRuntimePlatforms p = CustomRuntimePlatforms.Standalone)
    {
        // This must be set before the first Press below, since Press reads it.
        platform = p;
        Game.Start(p, dir);
        GameHost.RunFrames(10);
        // The server is given the game's own version, so the version check finds no difference.
        // Ch10 changes the server version afterwards to see the check react.
        MainScene.SetServerGameVersion(MainScene.GameVersion);
        // The presses, their order and the frames after each follow the menus from the title to
        // the carousel. A menu that gains an item or takes longer to open shifts every test that
        // comes through here.
        Press(0, 60);
        Press(1);
        Press(0, 30);
        Press(0, 5);
        Press(0, 5);
        Press(0, 5);
        Press(0, 30);
    }

    /// <summary>Obstacle, Easy: the level list, First Flight current.</summary>
    private static void ToLevelList(string dir, CustomRuntimePlatforms p = CustomRuntimePlatforms.Standalone)
    {
        ToChallengeModes(dir, p);
        Press(0, 30);
        Press(0, 40);
    }

    /// <summary>From the list: the current level is loaded and counted in; the run starts.</summary>
    private static void StartLevel()
    {
        Press(0, 140);
    }

    /// <summary>After waiting frames, the flight to the goal; then the end visual and the results.</summary>
    private static void Finish(int frames)
    {
        // The wait comes first, so it sets the run time. For example, Ch3 waits 700 frames in the
        // first run and 240 in the rematch, so the rematch is faster.
        GameHost.RunFrames(frames);
        // Two flights of 20 units to the right take the narwhal to the goal. The 250 frames after
        // them cover the end visual and the opening of the results.
        MainScene.Fly(20, 0);
        MainScene.Fly(20, 0);
        GameHost.RunFrames(250);
    }

    /// <summary>From the results: the after-run menu, then its item at index (Rematch 0, Next 1, Level select 2 ... Exit 5).</summary>
    private static void AfterRun(int item)
    {
        // One continue opens the menu, then one down press per index step. For example, item 2
        // gives two downs and a continue, which picks Level select.
        Press(0, 30);
        for (int i = 0; i < item; i++)
        {
            Press(1);
        }
        Press(0, 60);
    }

    private static string Result(string label)
    {
        return MainScene.Text(MainScene.ChallengeResults.gameObject, label);
    }

    private static float Clock()
    {
        // The timer object is looked up anew on each call, so after a level reload this reads the
        // new level's timer.
        return GameObject.Find("ChallengeTimer").GetComponent<GameTimerChallengeMode>().GetTimeInSeconds();
    }

    [Fact]
    public void Ch1LevelListShowsEachLevelsBestTimeAndMedal()
    {
        string dir = NewDir();
        Game.Start(CustomRuntimePlatforms.Standalone, dir);
        GameHost.RunFrames(10);
        // The score is set before the lobby, so the list is built with level 2 already having a
        // best time.
        ChallengeScoreController.Instance.SetLevelScore(2, 12.25f, true);

        ToLevelList(dir);

        // Items are sorted from highest to lowest on screen, so index 0 is the top of the list.
        ChallengeLevelMenuItem[] items = UnityEngine.Object.FindObjectsOfType<ChallengeLevelMenuItem>().OrderByDescending(i => i.transform.position.y).ToArray();
        Assert.Equal(new[] { "First Flight", "Low Ceiling", "Switchback" }, items.Select(i => i.name));
        // Levels without a best time show 00.000. Level 2 shows 12.25 with three decimals.
        Assert.Equal(new[] { "00.000", "12.250", "00.000" }, items.Select(i => MainScene.Text(i.gameObject, "Time")));
        Assert.Equal("gui_medal_gold_25", MainScene.Sprite(items[1].gameObject, "Medal"));
        Assert.Equal("CH_OBS_01", ChallengeLevelManager.CurrentLevelInformation.systemName);
        // A down press moves the current level one place down the list.
        Press(1, 5);
        Assert.Equal("CH_OBS_02", ChallengeLevelManager.CurrentLevelInformation.systemName);
    }

    [Fact]
    public void Ch2RunCountsPenaltySecondsAndADeathReloadsTheLevel()
    {
        ToLevelList(NewDir());
        StartLevel();
        Assert.Equal("ChallengePlayScreen", GameHost.CurrentScreen);
        // The narwhal starts facing the goal: propelling takes it there.
        float startX = PlayerManager.ActivePlayers[0].GetPlayerPosition().x;
        GameHost.Hold("UpArrow", 30);
        Assert.True(PlayerManager.ActivePlayers[0].GetPlayerPosition().x > startX + 10f);

        MainScene.HitHazard("Spikes");
        GameTimerChallengeMode timer = GameObject.Find("ChallengeTimer").GetComponent<GameTimerChallengeMode>();
        // The spikes add a 3-second penalty: the time with penalties is 3 more than the time
        // without them, to three decimals.
        Assert.Equal(3f, timer.GetTimeInSeconds() - timer.GetTimeInSecondsMinusPenalties(), 3);
        GameHost.RunFrames(90);
        // Dead, and the scattered narwhal at the goal within the death delay: the death counts, the finish doesn't.
        MainScene.HitHazard("Lava");
        Vector3 toGoal = ChallengeLevelManager.CurrentLevel.Goal.position - PlayerManager.ActivePlayers[0].GetPlayerPosition();
        MainScene.Fly(toGoal.x, toGoal.y);
        GameHost.RunFrames(30);
        // The finish reached while dead is not counted, so this run has no total.
        Assert.Equal(0f, ChallengeScoreController.Instance.GetThisRunTotalSecondsInFloat());
        GameHost.RunFrames(90);
        Assert.Equal("ChallengePreGameState", GameHost.CurrentScreen);
        GameHost.RunFrames(140);
        float reloaded = Clock();
        // After the reload, the clock starts from the earlier timer's time without its penalties.
        Assert.Equal(timer.GetTimeInSecondsMinusPenalties(), reloaded);
        Finish(60);
        Assert.Equal("ChallengeResultsScreen", GameHost.CurrentScreen);
        // The total is the reloaded clock plus about one second for the 60 frames waited in
        // Finish, checked to one decimal.
        Assert.Equal(reloaded + 1f, ChallengeScoreController.Instance.GetThisRunTotalSecondsInFloat(), 1);
    }

    [Fact]
    public void Ch3ResultsShowTheGapAndMedalAndKeepTheBetterTime()
    {
        ToLevelList(NewDir());
        StartLevel();
        Finish(700);
        // There is no earlier best on the first run, so the best time shows the placeholder.
        Assert.Equal("--:--.---", Result("BestTime"));
        Assert.Equal("gui_medal_gold_25", MainScene.Sprite(MainScene.ChallengeResults.gameObject, "Banner"));
        string first = Result("Time");

        AfterRun(0);
        // The same 140 frames as StartLevel let the reloaded level get going.
        GameHost.RunFrames(140);
        Finish(240);

        // The rematch waited 460 frames less, so the difference is shown as negative.
        Assert.StartsWith("- ", Result("Difference"));
        // The previous run's time now shows as the best.
        Assert.Equal(first, Result("BestTime"));
        Assert.Equal("gui_medal_platinum_25", MainScene.Sprite(MainScene.ChallengeResults.gameObject, "Banner"));
        // The better new time is the one stored for level 1.
        Assert.Equal(StringFormatter.FormatGameTime(ChallengeScoreController.Instance.GetLevelScore(1).Value), Result("Time"));
    }

    [Fact]
    public void Ch4AfterRunMenuGoesOnToTheNextLevelAndOut()
    {
        ToLevelList(NewDir());
        StartLevel();
        Finish(120);

        // Item 1, Next, loads the second level directly.
        AfterRun(1);
        GameHost.RunFrames(140);
        Assert.Equal("ChallengePlayScreen", GameHost.CurrentScreen);
        Assert.Equal("CH_OBS_02", ChallengeLevelManager.CurrentLevel.name);
        Finish(60);
        AfterRun(2);
        Assert.Equal("ChallengeLevelSelect", GameHost.CurrentScreen);
        Press(0, 40);
        StartLevel();
        Finish(60);
        AfterRun(5);
        GameHost.RunFrames(60);
        Assert.Equal("TitleScreen", GameHost.CurrentScreen);
        // Leaving to the title unloads the level.
        Assert.True(ChallengeLevelManager.CurrentLevel == null);
    }

    [Fact]
    public void Ch5PauseStopsTheClockAndRestartReloads()
    {
        ToLevelList(NewDir());
        StartLevel();
        Press(5, 1);
        Assert.Equal("ChallengePauseScreen", GameHost.CurrentScreen);
        float paused = Clock();
        GameHost.RunFrames(120);
        // While paused, 120 frames leave the clock unchanged, to two decimals.
        Assert.Equal(paused, Clock(), 2);

        Press(0, 60);
        Assert.Equal("ChallengePlayScreen", GameHost.CurrentScreen);
        // After resuming, 60 frames add about a second.
        Assert.Equal(paused + 1f, Clock(), 1);
        // This pauses again; the second item of the pause menu restarts the level.
        Press(5, 10);
        Press(1);
        Press(0, 60);
        Assert.Equal("ChallengePreGameState", GameHost.CurrentScreen);
        GameHost.RunFrames(140);
        // The restarted level's clock is below the time reached before the restart, so the level
        // was reloaded.
        Assert.True(Clock() < paused + 1f);
    }

    [Fact]
    public void Ch6OwnBestRunIsKeptAsAGhostAndRaced()
    {
        ToLevelList(NewDir());
        StartLevel();
        // The waits and the four 10-unit flights are recorded as this run's path. That path
        // becomes the ghost raced on the next start.
        GameHost.RunFrames(240);
        for (int i = 0; i < 4; i++)
        {
            MainScene.Fly(10, 0);
            GameHost.RunFrames(15);
        }
        GameHost.RunFrames(250);
        AfterRun(2);
        Press(0, 40);
        StartLevel();

        GhostPlayer ghost = UnityEngine.Object.FindObjectsOfType<GhostPlayer>().Single();
        Assert.Equal(GhostType.Me, ghost.GhostType);
        // The ghost starts where the recorded run started. 360 frames in, the replay has taken it
        // 30 units on.
        Assert.Equal(-20f, ghost.transform.position.x, 1);
        GameHost.RunFrames(360);
        Assert.Equal(10f, ghost.transform.position.x, 1);
        Finish(0);
        // Not a better run: the ghost is not stored again.
        Assert.Single(new ParseQuery<ParseGhost>().FindAsync().Result);
    }

    [Fact]
    public void Ch7GhostsOfAFriendAndARivalComeFromParseWithMine()
    {
        string dir = NewDir();
        try
        {
            // Two other players each finish a run, so their ghosts are stored on Parse.
            foreach (string[] user in new[] { new[] { "111", "Fred" }, new[] { "222", "Rita" } })
            {
                Environment.SetEnvironmentVariable("STEAM_USER_ID", user[0]);
                Environment.SetEnvironmentVariable("STEAM_USER_NAME", user[1]);
                ToLevelList(dir);
                StartLevel();
                Finish(240);
                // The local save is removed between players, so the next player starts with no
                // local best or ghost.
                File.Delete(Path.Combine(dir, "PlayerPrefs.txt"));
            }
            Environment.SetEnvironmentVariable("STEAM_USER_ID", null);
            Environment.SetEnvironmentVariable("STEAM_USER_NAME", null);
            // The third player uses the default Steam user and has Fred as a friend. Fred's ghost
            // should therefore come as the friend's, and Rita's as the rival's.
            Environment.SetEnvironmentVariable("STEAM_FRIENDS", "111:Fred");
            ToLevelList(dir);
            StartLevel();
            Finish(120);
            AfterRun(2);
            Press(0, 40);
            StartLevel();

            GhostPlayer[] ghosts = UnityEngine.Object.FindObjectsOfType<GhostPlayer>();
            // Ghost types are sorted, so the check does not depend on the order in which the
            // ghosts were found.
            Assert.Equal(new[] { GhostType.Me, GhostType.Friend, GhostType.Rival }, ghosts.Select(g => g.GhostType).OrderBy(t => t));
            Assert.Equal(111UL, ghosts.Single(g => g.GhostType == GhostType.Friend).steamID);
        }
        finally
        {
            // The Steam variables are cleared and Steamworks is shut down even if the test fails.
            // Later tests then start as the default user.
            Environment.SetEnvironmentVariable("STEAM_USER_ID", null);
            Environment.SetEnvironmentVariable("STEAM_USER_NAME", null);
            Environment.SetEnvironmentVariable("STEAM_FRIENDS", null);
            Steamworks.Shutdown();
        }
    }

    [Fact]
    public void Ch7GhostsLoadWhenTheLevelIsPickedWhileTheLeaderboardPanelLoads()
    {
        ToLevelList(NewDir());
        // Only 12 frames pass after opening the leaderboard panel. The level is therefore picked
        // while the panel is still loading.
        Press(2, 12);
        StartLevel();

        Assert.True(ParseGhostManager.ghostsLoaded);
        Assert.Equal("ChallengePlayScreen", GameHost.CurrentScreen);
    }

    [Theory]
    [InlineData(CustomRuntimePlatforms.Standalone)]
    [InlineData(CustomRuntimePlatforms.PS4)]
    [InlineData(CustomRuntimePlatforms.XBox)]
    public void Ch8RunTimeReachesThePlatformLeaderboard(CustomRuntimePlatforms p)
    {
        ToLevelList(NewDir(), p);
        StartLevel();
        Finish(120);
        AfterRun(2);
        Press(0, 40);

        // The leaderboard is given 90 frames to load the board of the level just played.
        Press(2, 90);

        LeaderboardMenuItem row = UnityEngine.Object.FindObjectsOfType<LeaderboardMenuItem>().Single();
        // Only this run is on the board, so it ranks first with the stored time.
        Assert.Equal("1", MainScene.Text(row.gameObject, "Rank"));
        Assert.Equal(StringFormatter.FormatGameTime(ChallengeScoreController.Instance.GetLevelScore(1).Value), MainScene.Text(row.gameObject, "Time"));
        // Target, Easy: Ice Breaker's board has no time yet.
        Press(2, 30);
        Press(6, 30);
        Press(6, 30);
        Press(7, 30);
        Press(0, 30);
        Press(0, 40);
        Press(2, 90);
        Assert.Equal("CH_TGT_01", ChallengeLevelManager.CurrentLevelInformation.systemName);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<LeaderboardMenuItem>());
    }

    [Fact]
    public void Ch9LeaderboardPanelCyclesItsViewsBothWaysAndFollowsTheLevel()
    {
        ToLevelList(NewDir());
        StartLevel();
        Finish(120);
        AfterRun(2);
        Press(0, 40);
        List<string> views = new List<string>();
        // This finds the highlighted item that is not a score row, which is the panel's current
        // view.
        Func<string> view = () => MainScene.LeaderboardPanel.GetComponentsInChildren<MenuItemBase>().Single(i => i.Highlighted && i.GetComponent<LeaderboardMenuItem>() == null).name;

        Press(2, 60);
        views.Add(view());
        // Two next-view presses are followed by two previous-view presses. Starting from MyScores,
        // this goes to Friends and Top, then back through Friends to MyScores.
        foreach (int key in new[] { 3, 3, 4, 4 })
        {
            Press(key, 60);
            views.Add(view());
        }

        Assert.Equal(new[] { "MyScores", "Friends", "Top", "Friends", "MyScores" }, views);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<LeaderboardMenuItem>());
        // Moving down to the next level makes the panel follow it. That level has no times, so no
        // rows are left.
        Press(1, 60);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<LeaderboardMenuItem>());
    }

    [Fact]
    public void Ch10GameAndLevelVersionsAreChecked()
    {
        string dir = NewDir();
        Directory.CreateDirectory(dir);
        // A save from before: First Flight's best from version 0 of the level, Low Ceiling's from its current one.
        File.WriteAllText(Path.Combine(dir, "PlayerPrefs.txt"), "f\tCH_OBS_01\t9.5\ni\tCH_OBS_01_version\t0\nf\tCH_OBS_02\t12.25\ni\tCH_OBS_02_version\t1\n");

        ToLevelList(dir);

        Assert.Equal(0, ParseVersionManager.gameVersionCheck);
        // First Flight's best was set on version 0 and is dropped. Low Ceiling's best matches its
        // current version and is kept.
        Assert.Null(ChallengeScoreController.Instance.GetLevelScore(1));
        Assert.Equal(12.25f, ChallengeScoreController.Instance.GetLevelScore(2));
        MainScene.SetServerGameVersion("2.0");
        // After the server version changes, going back twice leads to a new check, and that check
        // finds the versions differ.
        GameHost.Press("Backspace");
        GameHost.RunFrames(20);
        GameHost.Press("Backspace");
        GameHost.RunFrames(20);
        Assert.Equal(1, ParseVersionManager.gameVersionCheck);
    }

    [Fact]
    public void Ch11ParseTestScoresAreSeededClearedAndStored()
    {
        Game.Start(CustomRuntimePlatforms.Standalone, NewDir());
        GameHost.RunFrames(10);
        Func<string, int> rows = name => new ParseQuery<ParseObject>(name).Limit(1000).FindAsync().Result.Count();
        Action seed = () => Program.Commands["parse-seed"](new[] { "parse-seed" });

        // Seeding twice still leaves 50 rows, so seeding replaces the old test scores instead of
        // adding to them.
        seed();
        GameHost.RunFrames(2);
        seed();
        GameHost.RunFrames(2);
        Assert.Equal(50, rows("ParseHighScoreData"));
        // One stored high score makes 51 rows. The level time goes to its own table,
        // Times_CH_OBS_01.
        ParseLeaderboard.StoreHighScore(7, "CH_OBS_01", 12.5f);
        ParseLeaderboard.InsertLevelTime("CH_OBS_01", 4.3f);
        GameHost.RunFrames(2);

        Assert.Equal(51, rows("ParseHighScoreData"));
        ParseObject time = new ParseQuery<ParseObject>("Times_CH_OBS_01").FindAsync().Result.Single();
        Assert.Equal(SteamUser.GetThisUserID().ToString(), time["userID"]);
        // A bad argument is reported; a row is listed with only the fields it has.
        Assert.Throws<ArgumentException>(() => Program.Commands["parse-score"](new[] { "parse-score", "x", "CH_OBS_01", "4" }));
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        // Console output is captured for the listing and restored even if the command throws.
        Console.SetOut(output);
        try
        {
            Program.Commands["parse-rows"](new[] { "parse-rows", "Times_CH_OBS_01", "UserID", "userID" });
        }
        finally
        {
            Console.SetOut(console);
        }
        // Of the two requested fields, the row has only userID. The listing therefore ends with
        // that field and its value.
        Assert.EndsWith("  userID " + time["userID"], output.ToString().Trim());
    }
}
