// The main scene's challenge part: the screens from the challenge lobby to the after-run menu (player select, type
// and difficulty carousels with the level lists and the leaderboard panel, pre-game countdown, play with its clock,
// medal times, penalty labels and ghosts, pause, results, after-run menu) and what they reach (the version tracker
// the Parse version check reads); the levels' parts are in Levels.Challenge.cs.
// Commands: `ch` prints what the challenge screens show; `fly X Y` carries the first narwhal by (X, Y) as its flight
// would, `ram NAME` flies it into a level object (a target), `hazard NAME` puts it in a hazard; the Parse
// commands play the online side (see AddOnlineCommands).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Parse;
using UnityEngine;

public static partial class MainScene
{
    /// <summary>
    /// Each screen field is assigned once, in BuildChallenge. The Build helpers and ChallengeStatus
    /// read them afterwards, so they stay null until BuildChallenge has run.
    /// </summary>
    public static ChallengePlayerSelect ChallengeLobby;
    public static ChallengeModeSelect ChallengeModes;
    public static ChallengeLevelSelect ChallengeLevels;
    public static ChallengePreGameState ChallengePreGame;
    public static ChallengePlayScreen ChallengePlay;
    public static ChallengeResultsScreen ChallengeResults;
    public static ChallengePostScreenMenu ChallengeAfterRun;
    public static ChallengePauseScreen ChallengePause;
    public static LevelLeaderboardMenu LeaderboardPanel;
    /// <summary>
    /// One ghost manager, placed on the play screen's object. The pre-game state, pause screen,
    /// results screen and after-run menu all receive this same instance.
    /// </summary>
    public static GhostPlayerManager Ghosts;

    /// <summary>The game version this build reports (WorldManager's VersionTracker).</summary>
    public static string GameVersion = "1.0";

    /// <summary>
    /// Queues BuildChallenge with the other area builders and registers the challenge host
    /// commands. Each handler gets the command line split into words, with the command name at
    /// words[0]. A command typed with too few words fails with an index error inside its lambda.
    /// </summary>
    static partial void AddChallenge()
    {
        Areas.Add(BuildChallenge);
        Levels.AddChallengeParts();
        Program.Commands["ch"] = words => Console.WriteLine(ChallengeStatus());
        // For example, "fly 2 -1.5" moves the first narwhal 2 right and 1.5 down.
        Program.Commands["fly"] = words => Fly(Float(words[1]), Float(words[2]));
        Program.Commands["ram"] = words => Ram(words[1]);
        Program.Commands["hazard"] = words => HitHazard(words[1]);
        AddOnlineCommands();
    }

    /// <summary>
    /// The invariant culture makes "1.5" parse the same on any machine locale. Text that is not a
    /// number throws FormatException. A comma counts as a group separator here, so "1,5" reads as
    /// 15.
    /// </summary>
    private static float Float(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Creates the version tracker and the challenge screens, then fills them in. The screen fields
    /// and Ghosts are assigned before the Build helpers run because those helpers link the screens
    /// to one another through these fields.
    /// </summary>
    private static void BuildChallenge(GameObject screens)
    {
        // The tracker gets the build's GameVersion and is then linked into WorldManager's
        // _VersionTracker. The `version` command prints the result of the check that reads it.
        GameObject tracker = Child(Managers, "VersionTracker");
        tracker.AddComponent<VersionTracker>().VersionNumber = GameVersion;
        // GetComponent here returns the VersionTracker added two lines above.
        Set(Managers.GetComponent<WorldManager>(), "_VersionTracker", tracker.GetComponent<VersionTracker>());

        ChallengeLobby = Screen<ChallengePlayerSelect>(screens, "ChallengePlayerSelect");
        ChallengeModes = Screen<ChallengeModeSelect>(screens, "ChallengeModeSelect");
        ChallengeLevels = Screen<ChallengeLevelSelect>(screens, "ChallengeLevelSelect");
        ChallengePreGame = Screen<ChallengePreGameState>(screens, "ChallengePreGame");
        ChallengePlay = Screen<ChallengePlayScreen>(screens, "ChallengePlay");
        ChallengePause = Screen<ChallengePauseScreen>(screens, "ChallengePause");
        ChallengeResults = Screen<ChallengeResultsScreen>(screens, "ChallengeResults");
        ChallengeAfterRun = Screen<ChallengePostScreenMenu>(screens, "ChallengePostScreenMenu");
        Ghosts = ChallengePlay.gameObject.AddComponent<GhostPlayerManager>();
        Set(Ghosts, "ghostPlayerPrefab", BuildGhostPrefab());

        // These helpers reach ChallengeLevels, Ghosts and the other screens through the fields
        // assigned above. Calling them earlier would pass nulls into Set.
        BuildChallengeLobby();
        BuildChallengeModes();
        BuildChallengeLevels();
        BuildChallengePlay();
        BuildChallengeAfterRun();
        // The title's Challenge item opens the lobby. The back changers then chain level select →
        // mode select → lobby → title, one step per screen.
        Changer(TitleItems["Challenge"].gameObject, ChallengeLobby, Title);
        BackChanger(ChallengeLobby, Title);
        BackChanger(ChallengeModes, ChallengeLobby);
        BackChanger(ChallengeLevels, ChallengeModes);
    }

    /// <summary>A ghost: a narwhal outline of four sections, each with a renderer the options' transparency tints.</summary>
    private static GhostPlayer BuildGhostPrefab()
    {
        // Each of the four sections gets its own new Material. Tinting one section's material
        // therefore leaves the other sections' materials unchanged.
        GameObject prefab = EngineHost.CreatePrefab("Ghost");
        Transform[] pieces = new Transform[4];
        for (int i = 0; i < pieces.Length; i++)
        {
            pieces[i] = Child(prefab, "Section" + i).transform;
            pieces[i].gameObject.AddComponent<MeshRenderer>().material = new Material();
        }
        GhostPlayer ghost = prefab.AddComponent<GhostPlayer>();
        Set(ghost, "_Pieces", pieces);
        return ghost;
    }

    private static void BuildChallengeLobby()
    {
        // The lobby gets an all-ready widget and a single ready-up slot, built for index 0.
        Set(ChallengeLobby, "_StartWidget", Add<AllPlayersReadyObject>(ChallengeLobby.gameObject, "AllReady"));
        Set(ChallengeLobby, "_ReadyUp", BuildSlot(ChallengeLobby.gameObject, 0));
    }

    /// <summary>A carousel on screen with its path (the versus and challenge carousels).</summary>
    private static CarouselSelector Carousel(CarouselBaseScreen screen)
    {
        // Builds the selector, the background and a two-node icon path under the screen. Only the
        // right node is moved, to x = 10; the left node keeps the position Child gives it.
        CarouselSelector selector = Add<CarouselSelector>(screen.gameObject, "Carousel");
        Set(screen, "_Selector", selector);
        Set(screen, "_Background", Child(screen.gameObject, "CarouselBackground"));
        PathRoot path = Add<PathRoot>(selector.gameObject, "Path");
        path.PathNodes = new[] { Child(path.gameObject, "Left").transform, Child(path.gameObject, "Right").transform };
        path.PathNodes[1].position = new Vector3(10, 0, 0);
        Set(selector, "_IconPath", path);
        return selector;
    }

    private static void BuildChallengeModes()
    {
        CarouselSelector selector = Carousel(ChallengeModes);
        // The two types are added in this order. Each icon's name joins the enum's number and
        // name, so, for instance, a value 1 named Target would give "1_Target".
        foreach (ChallengeModeType type in new[] { ChallengeModeType.Obstacle, ChallengeModeType.Target })
        {
            ChallengeTypeSelectObject icon = Add<ChallengeTypeSelectObject>(selector.gameObject, (int)type + "_" + type);
            icon.gameObject.AddComponent<UISprite>();
            Set(icon, "_ChallengeType", type);
        }
    }

    /// <summary>
    /// A difficulty icon each, whose options list that difficulty's levels (title, best time, medal); all three
    /// share the leaderboard panel that slides in beside the list.
    /// </summary>
    private static void BuildChallengeLevels()
    {
        CarouselSelector selector = Carousel(ChallengeLevels);
        LeaderboardPanel = BuildLeaderboardPanel(ChallengeLevels.gameObject);
        // Enum.GetValues yields every declared difficulty in ascending value order, so adding a
        // difficulty to the enum adds an icon here.
        foreach (ChallengeLevelDifficulty difficulty in Enum.GetValues(typeof(ChallengeLevelDifficulty)))
        {
            LevelDifficultyCarouselObject icon = Add<LevelDifficultyCarouselObject>(selector.gameObject, (int)difficulty + "_" + difficulty);
            icon.gameObject.AddComponent<UISprite>();
            Set(icon, "_Difficulty", difficulty);
            GameObject options = Child(icon.gameObject, "Levels");
            options.AddComponent<UIWidget>();
            MenuItemLinker linker = options.AddComponent<MenuItemLinker>();
            // Every difficulty's level selector is linked to the single LeaderboardPanel built
            // above. They also share its prompt setup, though each selector gets its own prompt
            // object.
            ChallengeLevelCarouselSelector levels = options.AddComponent<ChallengeLevelCarouselSelector>();
            Set(levels, "_MenuLinker", linker);
            Set(levels, "_LeaderboardMenu", LeaderboardPanel);
            Set(levels, "leaderboardUIPrompt", Child(options, "LeaderboardPrompt"));
            MenuGenerator generator = options.AddComponent<MenuGenerator>();
            GameObject template = Child(options, "LevelItem");
            // ChallengeStatus reads MenuItemBase.Highlighted, DemoMenuItem.IsSelectable and the
            // Medal sprite from generated copies of this template. That is why these components
            // sit on it.
            template.AddComponent<MenuItemChanger>();
            template.AddComponent<MenuItemBase>();
            template.AddComponent<DemoMenuItem>();
            ChallengeLevelMenuItem item = template.AddComponent<ChallengeLevelMenuItem>();
            Set(item, "_Title", Label(template, "Title"));
            Set(item, "_TimeLabel", Label(template, "Time"));
            GameObject medal = Child(template, "Medal");
            medal.AddComponent<UISprite>();
            Set(item, "_Medal", medal.AddComponent<ChallengeMedal>());
            // The generator is given this template and the same linker the selector uses, so the
            // items it produces share that linker.
            Set(generator, "menuItemObject", template);
            Set(generator, "_MenuLinker", linker);
            Set(levels, "_MenuGenerator", generator);
            // The template is deactivated only after it is fully set up. An inactive object is
            // skipped by FindObjectsOfType, so ChallengeStatus lists only the generated items, not
            // the template.
            template.SetActive(false);
        }
    }

    /// <summary>The leaderboard panel: its rows (rank, name, time), loading and offline art, and the three views' tabs.</summary>
    private static LevelLeaderboardMenu BuildLeaderboardPanel(GameObject parent)
    {
        // The leaderboard's Row template is built the same way as the level list: a generator and
        // linker on Rows, and an inactive template they produce rows from.
        GameObject panel = Child(parent, "Leaderboard");
        panel.AddComponent<UIWidget>();
        GameObject rows = Child(panel, "Rows");
        MenuItemLinker linker = rows.AddComponent<MenuItemLinker>();
        MenuGenerator generator = rows.AddComponent<MenuGenerator>();
        GameObject template = Child(rows, "Row");
        template.AddComponent<MenuItemBase>();
        LeaderboardMenuItem row = template.AddComponent<LeaderboardMenuItem>();
        Set(row, "_Ranking", Label(template, "Rank"));
        Set(row, "_Name", Label(template, "Name"));
        Set(row, "_TimeLabel", Label(template, "Time"));
        Set(generator, "menuItemObject", template);
        Set(generator, "_MenuLinker", linker);
        template.SetActive(false);

        LeaderboardNavigation navigation = Add<LeaderboardNavigation>(panel, "Navigation");
        GameObject tabs = Child(navigation.gameObject, "Tabs");
        // The third argument counts down 0, −1, −2, the same pattern the pause and after-run menus
        // use with −i.
        Set(navigation, "_FriendsItem", Item(tabs, "Friends", 0));
        Set(navigation, "_MyScoresItem", Item(tabs, "MyScores", -1));
        Set(navigation, "_TopItem", Item(tabs, "Top", -2));
        // Two buttons, Left and Right. Each gets its own list with one entry per
        // AssignedControlType, and the sprite name is "gui_prompt_" plus the enum name.
        PlayerControlTypeSprite[] buttons = new PlayerControlTypeSprite[2];
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i] = Add<PlayerControlTypeSprite>(navigation.gameObject, i == 0 ? "Left" : "Right");
            AutoFill(buttons[i]);
            List<PlayerControlSpriteInfo> sprites = new List<PlayerControlSpriteInfo>();
            foreach (AssignedControlType type in Enum.GetValues(typeof(AssignedControlType)))
            {
                sprites.Add(new PlayerControlSpriteInfo { ControlType = type, SpriteName = "gui_prompt_" + type });
            }
            Set(buttons[i], "_ControlSprites", sprites);
        }
        Set(navigation, "_NavigationButtons", buttons);

        // ChallengeStatus checks IsShowing on this menu and the activeSelf of its Offline child.
        LevelLeaderboardMenu menu = panel.AddComponent<LevelLeaderboardMenu>();
        Set(menu, "_MenuLinker", linker);
        Set(menu, "_MenuGenerator", generator);
        Set(menu, "loadingGraphic", Child(panel, "Loading"));
        Set(menu, "offlineGraphic", Child(panel, "Offline"));
        Set(menu, "_Navigation", navigation);
        return menu;
    }

    private static void BuildChallengePlay()
    {
        // The pre-game state and the play screen both receive this same countdown object as
        // _CountdownParent. Only the Ready label has _ReportsToCountdown switched on.
        GameObject countdown = Child(ChallengePreGame.gameObject, "Countdown");
        ChallengeCountdown controller = countdown.AddComponent<ChallengeCountdown>();
        CountdownObject ready = Add<CountdownObject>(countdown, "Ready", c => Set(c, "_ReportsToCountdown", true));
        CountdownObject go = Add<CountdownObject>(countdown, "Go");
        Set(controller, "_ReadyLabel", ready);
        Set(controller, "_GoLabel", go);
        Set(ChallengePreGame, "_CountdownParent", countdown);
        Set(ChallengePreGame, "_LevelSelect", ChallengeLevels);
        Set(ChallengePreGame, "_CountdownController", controller);
        Set(ChallengePreGame, "_GhostPlayerManager", Ghosts);

        // The clock sits on its own root, as the versus clock: it fades out after the screen has gone.
        GameTimerChallengeMode timer = Add<GameTimerChallengeMode>(Child(null, "ChallengeTimerRoot"), "ChallengeTimer");
        // ChallengeStatus finds this timer with GameObject.Find("ChallengeTimer") and reads its
        // child label "Time". Renaming either name changes what the `ch` command prints.
        Set(timer, "_TimerLabel", Label(timer.gameObject, "Time"));
        Set(ChallengePlay, "_GameTimer", timer);
        // ChallengeStatus reads labels named _Platinum, _Gold, _Silver and _Bronze under the play
        // screen. Any that are not found print as "?".
        ChallengerTimerMedalTimes medals = Add<ChallengerTimerMedalTimes>(ChallengePlay.gameObject, "MedalTimes");
        Set(medals, "_MedalTimes", MedalTimesLabels(medals.gameObject));
        Set(ChallengePlay, "_ChallengeTimerMedalTimes", medals);
        PenaltyController penalties = Add<PenaltyController>(ChallengePlay.gameObject, "Penalties");
        // The penalty prefab carries a UILabel, and ChallengeStatus prints that label's text for
        // every active PenaltyTime. _PenaltyTimePrefab is assigned directly, not through Set.
        GameObject penalty = EngineHost.CreatePrefab("PenaltyTime");
        penalty.AddComponent<UILabel>();
        penalty.AddComponent<WorldSpaceLabel>();
        penalty.AddComponent<PenaltyTime>();
        penalties._PenaltyTimePrefab = penalty;
        Set(ChallengePlay, "penaltyController", penalties);
        Set(ChallengePlay, "_CountdownParent", countdown);
        Set(ChallengePlay, "_EndGameVisual", Visual<EndGameVisual>(ChallengePlay.gameObject, "EndGame"));

        GameObject items = Child(ChallengePause.gameObject, "Items");
        items.AddComponent<MenuItemLinker>();
        // The two arrays are paired by index and have six entries each. The loop runs over
        // pauseItems.Length, so a missing field entry would throw, and an extra one would be
        // ignored. The offsets run 0 to −5.
        string[] pauseItems = { "Resume", "Restart", "LevelSelect", "ModeSelect", "PlayerSelect", "Exit" };
        string[] pauseFields = { "resumeItem", "_RestartItem", "_LevelSelectItem", "_ModeSelectItem", "_PlayerSelectItem", "_ExitItem" };
        for (int i = 0; i < pauseItems.Length; i++)
        {
            Set(ChallengePause, pauseFields[i], Item(items, pauseItems[i], -i));
        }
        // Leaving the pause menu for the title plays the title's "In" clip. The after-run menu
        // below is set up the same way.
        Set(ChallengePause, "_TitleObject", new AnimatedChangeItemState { TargetState = Title, ClipName = "In" });
        Set(ChallengePause, "_GhostPlayerManager", Ghosts);
    }

    /// <summary>
    /// Used by both the play screen and the results screen, so each gets its own LevelMedalTimes.
    /// </summary>
    private static LevelMedalTimes MedalTimesLabels(GameObject parent)
    {
        LevelMedalTimes times = Add<LevelMedalTimes>(parent, "Times");
        AutoFill(times);
        return times;
    }

    private static void BuildChallengeAfterRun()
    {
        // ChallengeStatus reads these results labels and sprites back by their object names: Time,
        // Difference, BestTime, LevelName, BannerLabel, BestMedal and Banner. The names here and
        // there must agree.
        ChallengeResultsScreen results = ChallengeResults;
        GameObject visuals = Child(results.gameObject, "MainVisuals");
        Set(results, "_MainVisuals", visuals);
        Set(results, "_Overlay", Child(results.gameObject, "Overlay"));
        Set(results, "_MainTimeLabel", Label(visuals, "Time"));
        Set(results, "_LevelNameLabel", Label(visuals, "LevelName"));
        Set(results, "_TimeDifferenceLabel", Label(visuals, "Difference"));
        Set(results, "_BestTimeLabel", Label(visuals, "BestTime"));
        GameObject best = Child(visuals, "BestMedal");
        best.AddComponent<UISprite>();
        Set(results, "_BestMedal", best.AddComponent<ChallengeMedal>());
        GameObject banner = Child(visuals, "Banner");
        banner.AddComponent<UISprite>();
        ChallengeBannerMedal bannerMedal = banner.AddComponent<ChallengeBannerMedal>();
        // The banner medal draws on the banner's own sprite, added two lines above.
        Set(bannerMedal, "_MedalWidget", banner.GetComponent<UISprite>());
        Set(bannerMedal, "_BannerLabel", Label(banner, "BannerLabel"));
        Set(results, "_MedalEarned", bannerMedal);
        Set(results, "_LevelTimes", MedalTimesLabels(visuals));
        Set(results, "_ghostPlayerManager", Ghosts);

        ChallengePostScreenMenu menu = ChallengeAfterRun;
        GameObject items = Child(menu.gameObject, "Items");
        items.AddComponent<MenuItemLinker>();
        // Also paired by index, like the pause arrays. Set receives each field name exactly as
        // listed, with its mixed prefix style.
        string[] names = { "Rematch", "NextLevel", "LevelSelect", "ModeSelect", "PlayerSelect", "Exit" };
        string[] fields = { "rematchItem", "_NextLevelItem", "levelSelectItem", "modeSelectItem", "playerSelectItem", "exitItem" };
        for (int i = 0; i < names.Length; i++)
        {
            Set(menu, fields[i], Item(items, names[i], -i));
        }
        // The container is the same Items object whose children were just created.
        Set(menu, "menuContainer", items);
        Set(menu, "title", Child(menu.gameObject, "MenuTitle"));
        Set(menu, "MenuBackground", Child(menu.gameObject, "MenuBackground"));
        Set(menu, "_TitleObject", new AnimatedChangeItemState { TargetState = Title, ClipName = "In" });
        Set(menu, "_GhostPlayerManager", Ghosts);
    }

    // ---- the online side ----

    /// <summary>
    /// The services' side, as host commands: the Parse server's game version row (`parse-version V`), the Parse
    /// test-score tools the developers run (`parse-seed`, `parse-score USER LEVEL SECONDS`, `parse-time LEVEL SECONDS`),
    /// a look at a Parse class (`parse-rows CLASS [FIELD...]`), and the version check's result (`version`).
    /// </summary>
    private static void AddOnlineCommands()
    {
        // The version row is written on the command's own thread; this path does not go through
        // OnMainThread.
        Program.Commands["parse-version"] = words => SetServerGameVersion(words[1]);
        Program.Commands["version"] = words => Console.WriteLine("version check: " + ParseVersionManager.gameVersionCheck);
        // The test-score tools run on the game's main thread (next frame), so their continuations follow in later frames;
        // their arguments are read first, so a bad one is reported with its line.
        Program.Commands["parse-seed"] = words => OnMainThread(ParseLeaderboard.AddTestValues);
        Program.Commands["parse-score"] = words =>
        {
            // The user must be an int in invariant form. For example, "parse-score 7 LevelA 42.5"
            // gives user 7, level "LevelA" and 42.5 seconds.
            int user;
            if (!int.TryParse(words[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out user))
            {
                throw new ArgumentException("not a user number (an int): " + words[1]);
            }
            // The seconds are parsed before scheduling, so a bad number throws here, on the
            // command. It does not fail later on the main thread.
            float seconds = Float(words[3]);
            OnMainThread(() => ParseLeaderboard.StoreHighScore(user, words[2], seconds));
        };
        Program.Commands["parse-time"] = words =>
        {
            float seconds = Float(words[2]);
            OnMainThread(() => ParseLeaderboard.InsertLevelTime(words[1], seconds));
        };
        Program.Commands["parse-rows"] = words =>
        {
            // .Result blocks until the query ends and wraps any failure in an AggregateException.
            // With Limit(1000), the count printed is at most 1000, and at most five rows are
            // shown.
            List<ParseObject> rows = new ParseQuery<ParseObject>(words[1]).Limit(1000).FindAsync().Result.ToList();
            Console.WriteLine("parse " + words[1] + ": " + rows.Count + " rows");
            foreach (ParseObject row in rows.Take(5))
            {
                // Only the fields the row has (an offline ghost has no UserID).
                List<string> fields = new List<string>();
                // The fields named after the class are each printed as "name value". A row that
                // has none of them prints just the indent.
                foreach (string field in words.Skip(2))
                {
                    try
                    {
                        fields.Add(field + " " + row[field]);
                    }
                    catch (KeyNotFoundException)
                    {
                    }
                }
                Console.WriteLine("  " + string.Join(", ", fields));
            }
        };
    }

    private static void OnMainThread(Action action)
    {
        // The action is queued on the engine's scheduler, and the returned task is not kept. The
        // command therefore returns before the action has run.
        System.Threading.Tasks.Task.Factory.StartNew(action, System.Threading.CancellationToken.None,
            System.Threading.Tasks.TaskCreationOptions.None, EngineHost.Scheduler);
    }

    /// <summary>The Parse server's game version row (one).</summary>
    public static void SetServerGameVersion(string version)
    {
        // The query blocks until every existing version row is returned. The deletes and the new
        // save are started without being waited on.
        foreach (ParseGameVersion row in new ParseQuery<ParseGameVersion>().FindAsync().Result)
        {
            row.DeleteAsync();
        }
        new ParseGameVersion { VersionNumber = version }.SaveAsync();
    }

    // ---- host commands ----

    /// <summary>The first narwhal flies into a level object (a target) at speed 20; then a frame runs.</summary>
    public static void Ram(string name)
    {
        // The command needs at least one active player and a target that GameHost.Find locates.
        GameObject player = PlayerManager.ActivePlayers[0].gameObject;
        GameObject target = GameHost.Find(name);
        // For example, a player at (0, 0) and a target at (3, 4) give the direction (0.6, 0.8), so
        // the velocity is (12, 16). A target at the player's own position normalizes to zero,
        // giving no speed.
        Vector3 velocity = (target.transform.position - player.transform.position).normalized * 20f;
        player.GetComponent<Rigidbody>().velocity = velocity;
        // The Rigidbody's velocity is set first, so the collision and the frame after it see that
        // same motion.
        GameHost.Collide(player, target, velocity);
        GameHost.RunFrame();
    }

    /// <summary>The first narwhal enters a hazard's trigger; then a frame runs.</summary>
    public static void HitHazard(string name)
    {
        // Fires the trigger between the first active player and the named object, then runs one
        // frame.
        GameHost.Trigger(PlayerManager.ActivePlayers[0].gameObject, GameHost.Find(name), true);
        GameHost.RunFrame();
    }

    /// <summary>The first narwhal's sections are moved by (x, y), as its flight would carry them; then a frame runs.</summary>
    public static void Fly(float x, float y)
    {
        Player player = PlayerManager.ActivePlayers[0];
        // Moving the root transform carries every child section with it; z is left unchanged.
        player.transform.position += new Vector3(x, y, 0);
        GameHost.RunFrame();
    }

    /// <summary>What the challenge screens show now.</summary>
    public static string ChallengeStatus()
    {
        // The first part of the report is the same on every screen: the screen name, challenge
        // type, difficulty and, when set, the level's system name and id. The sections that follow
        // depend on which screen is showing.
        StringBuilder text = new StringBuilder("ch: " + GameHost.CurrentScreen);
        ChallengeLevelStoredData level = ChallengeLevelManager.CurrentLevelInformation;
        text.Append(" | type " + ChallengeLevelManager.CurrentChallengeType + ", difficulty " + ChallengeLevelSelect.LevelDifficulty);
        if (level != null)
        {
            text.Append(", level " + level.systemName + " (" + level.id + ")");
        }
        string screen = GameHost.CurrentScreen;
        if (screen == "ChallengeLevelSelect")
        {
            // FindObjectsOfType returns only active items, so hidden difficulty lists and
            // templates drop out. A leading "> " marks the highlighted item, and "(locked)" marks
            // one that IsSelectable rejects.
            foreach (ChallengeLevelMenuItem item in UnityEngine.Object.FindObjectsOfType<ChallengeLevelMenuItem>())
            {
                MenuItemBase menuItem = item.GetComponent<MenuItemBase>();
                text.Append("\n  " + (menuItem.Highlighted ? "> " : "  ") + item.name + ": " + Text(item.gameObject, "Time")
                    + " " + item.GetComponentInChildren<UISprite>().spriteName + (item.GetComponent<DemoMenuItem>().IsSelectable() ? "" : " (locked)"));
            }
            if (LeaderboardPanel.IsShowing)
            {
                text.Append("\n  leaderboard " + Highlighted(LeaderboardPanel.gameObject) + (Active(LeaderboardPanel.gameObject, "Offline") ? " offline" : ""));
                foreach (LeaderboardMenuItem row in UnityEngine.Object.FindObjectsOfType<LeaderboardMenuItem>())
                {
                    text.Append("\n    " + Text(row.gameObject, "Rank") + " " + Text(row.gameObject, "Name") + " " + Text(row.gameObject, "Time"));
                }
            }
        }
        // If the timer object is inactive, GameObject.Find returns null. Text then prints "?"
        // instead of throwing.
        if (screen == "ChallengePlayScreen" || screen == "ChallengePauseScreen" || screen == "ChallengePreGameState")
        {
            text.Append(" | clock " + Text(GameObject.Find("ChallengeTimer"), "Time") + " medals " + MedalLabels(ChallengePlay.gameObject));
            foreach (PenaltyTime penalty in UnityEngine.Object.FindObjectsOfType<PenaltyTime>())
            {
                text.Append(" | penalty " + penalty.GetComponent<UILabel>().text);
            }
            ChallengeLevel current = ChallengeLevelManager.CurrentLevel;
            if (current != null && current.Targets != null)
            {
                // Destroyed targets compare equal to null under Unity's equality, so both
                // destroyed and deactivated targets drop out of the count.
                text.Append(" | targets left " + current.Targets.Count(t => t != null && t.activeSelf));
            }
            foreach (Player player in PlayerManager.ActivePlayers)
            {
                text.Append(" | " + player.name + " at " + Round(player.GetPlayerPosition()) + " lives " + player.Lives);
            }
        }
        // Ghosts are listed on every screen, each with its replay index against the length of its
        // replay data.
        foreach (GhostPlayer ghost in UnityEngine.Object.FindObjectsOfType<GhostPlayer>())
        {
            text.Append(" | ghost " + ghost.GhostType + " " + ghost.steamID + " at " + Round(ghost.transform.position) + " frame "
                + ghost.GhostReplayIndex + "/" + ghost.GhostReplayData.Count);
        }
        if (screen == "ChallengeResultsScreen")
        {
            GameObject v = ChallengeResults.gameObject;
            text.Append(" | time " + Text(v, "Time") + " diff " + Text(v, "Difference") + " best " + Text(v, "BestTime")
                + " best medal " + Sprite(v, "BestMedal")
                + " medal " + Sprite(v, "Banner") + " " + Text(v, "BannerLabel")
                + " level " + Text(v, "LevelName") + " targets " + MedalLabels(v));
        }
        if (screen == "ChallengePostScreenMenu" || screen == "ChallengePauseScreen")
        {
            // Casting one branch to BaseScreen gives the conditional a single type, so either
            // screen's object can be passed to Highlighted.
            text.Append(" | selected " + Highlighted((screen == "ChallengePauseScreen" ? (BaseScreen)ChallengePause : ChallengeAfterRun).gameObject));
        }
        return text.ToString();
    }

    /// <summary>
    /// Searches inactive children too and takes the first label whose name matches exactly. It
    /// returns "?" when the root is null or no label matches.
    /// </summary>
    public static string Text(GameObject root, string name)
    {
        UILabel label = root == null ? null : root.GetComponentsInChildren<UILabel>(true).FirstOrDefault(l => l.name == name);
        return label == null ? "?" : label.text;
    }

    public static string Sprite(GameObject root, string name)
    {
        // Searches the same way for a UISprite and returns "?" when no sprite has that name. The
        // root is used directly, without a null check.
        UISprite sprite = root.GetComponentsInChildren<UISprite>(true).FirstOrDefault(l => l.name == name);
        return sprite == null ? "?" : sprite.spriteName;
    }

    private static bool Active(GameObject root, string name)
    {
        // Reports only the match's own activeSelf; an inactive parent does not make it false.
        Transform t = root.GetComponentsInChildren<Transform>(true).FirstOrDefault(c => c.name == name);
        return t != null && t.gameObject.activeSelf;
    }

    private static string Highlighted(GameObject root)
    {
        // Joins the names of the highlighted items with commas, for example "Resume". Leaderboard
        // rows are left out so that the leaderboard line shows only its tabs.
        return string.Join(",", root.GetComponentsInChildren<MenuItemBase>(true).Where(i => i.Highlighted && i.GetComponent<LeaderboardMenuItem>() == null).Select(i => i.name));
    }

    private static string MedalLabels(GameObject root)
    {
        // The labels are read in a fixed order, platinum first, giving "?/?/?/?" when none are
        // found.
        return string.Join("/", new[] { "_Platinum", "_Gold", "_Silver", "_Bronze" }.Select(n => Text(root, n)));
    }

    private static string Round(Vector3 v)
    {
        // Keeps at most one decimal and drops a trailing zero, so (3.14, 5.0) prints as "(3.1,
        // 5)". The z value is not shown.
        return "(" + v.x.ToString("0.#", CultureInfo.InvariantCulture) + ", " + v.y.ToString("0.#", CultureInfo.InvariantCulture) + ")";
    }
}
