// The front-end jobs FE1-FE12 from the start: the example's scene and host, driven by keys and pads as the command
// files do.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>
/// Each test starts the game anew through Run or ToTitle and then drives it with Play commands; the
/// log below is static and shared, which works because xUnit runs the tests of one class one after
/// another by default.
/// </summary>
public class FrontEndJobTests
{
    /// <summary>
    /// Holds only the text of each engine log line (the kind is dropped); Run empties it, so a test
    /// sees only lines from its own run.
    /// </summary>
    private static readonly List<string> log = new List<string>();

    /// <summary>A new run of the program on the platform (Game.Start), its log kept.</summary>
    internal static void Run(CustomRuntimePlatforms platform, string dataPath = null)
    {
        Game.Start(platform, dataPath);
        // Cleared after Start, so lines from an earlier run in the same process can't satisfy a
        // later test's Contains check.
        log.Clear();
        // Attached after Start, so only what later frames log reaches the list; FE1 finds "Boot
        // complete" only because Play("wait 10") runs those frames.
        EngineHost.Log += (kind, text) => log.Add(text);
    }

    /// <summary>A data folder of its own (emptied), kept from one run of the program to the next.</summary>
    private static string DataFolder(string name)
    {
        // Keyed by the process id and the test's own name, so tests don't share save data, while
        // two runs inside one test (a restart) reuse the same folder.
        string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "frontend-tests-" + Environment.ProcessId, name);
        // Deleting any leftover folder makes each test begin with no save; the folder isn't
        // created here, only its path is handed to the game.
        if (System.IO.Directory.Exists(path))
        {
            System.IO.Directory.Delete(path, true);
        }
        return path;
    }

    /// <summary>To the title: boot, then Continue.</summary>
    private static void ToTitle(CustomRuntimePlatforms platform, string confirm, string dataPath = null)
    {
        Run(platform, dataPath);
        // Ten frames for the boot, the platform's confirm on the splash (for example "Return" on
        // Standalone, "Pad.Cross" on PS4), then sixty frames for the change to the title.
        Play("wait 10", confirm, "wait 60");
    }

    internal static string Selected()
    {
        // Looks among all screens, inactive ones included, for the one whose type name equals the
        // current screen's name, and returns the name of that screen's selected item's object.
        return MainScene.Screens.GetComponentsInChildren<BaseMenuScreen>(true)
            .First(s => s.GetType().Name == GameHost.CurrentScreen).SelectedMenuItem.name;
    }

    private static DualAudioSource Music
    {
        // The second ambient source of the first AudioContainer found; every music check in this
        // class reads it.
        get { return ((AudioContainer)UnityEngine.Object.FindObjectOfType(typeof(AudioContainer)))._AmbientAudioSourceTwo; }
    }

    [Theory]
    [InlineData(CustomRuntimePlatforms.Standalone, "SplashScreenController")]
    [InlineData(CustomRuntimePlatforms.Wii, "SplashScreenController")]
    [InlineData(CustomRuntimePlatforms.PS4, "SplashScreenController")]
    [InlineData(CustomRuntimePlatforms.XBox, "EngagementScreen")]
    public void FE1_BootLoadsTheSaveAndReachesTheSplash(CustomRuntimePlatforms platform, string firstScreen)
    {
        // The platform's own save backend is chosen by Start; the waited frames let the save load
        // before the checks.
        Run(platform);
        Play("wait 10");

        // Xbox is expected to open on the EngagementScreen, every other platform on the splash.
        Assert.Equal(firstScreen, GameHost.CurrentScreen);
        Assert.Contains("Boot complete", log);
        Assert.NotNull(UserSaving.GameSaveData);
        Assert.False(UserSaving.SavingIcon.activeSelf);
        Assert.True(Audio.Initialized);
        Assert.NotEmpty(PlayerControlManager.PossiblePlayerControls);
    }

    [Fact]
    public void FE2_ContinueOnTheSplashShowsTheTitleWithItsMusic()
    {
        ToTitle(CustomRuntimePlatforms.Wii, "Pad.A");

        Assert.Equal("TitleScreen", GameHost.CurrentScreen);
        Assert.True(MainScene.Title.MainMenuContainerObject.activeSelf);
        Assert.Equal("Versus", Selected());
        Assert.True(Music.IsPlaying);
        // Continuing from the splash is expected to leave no player controls active yet.
        Assert.Empty(PlayerControlManager.ActivePlayerControls);
    }

    [Fact]
    public void FE3_MenusWrapTriggerGoBackAndHoldBack()
    {
        ToTitle(CustomRuntimePlatforms.Standalone, "Return");
        // Versus is selected on arrival, so Up wraps past the top to Quit at the bottom.
        Play("UpArrow");
        Assert.Equal("Quit", Selected());
        // From Quit, Down wraps to Versus and then moves to Challenge.
        Play("DownArrow", "DownArrow");
        Assert.Equal("Challenge", Selected());

        Play("UpArrow", "Return", "wait 60");
        Assert.Equal("ModeSelect", GameHost.CurrentScreen);
        Play("Backspace", "wait 60");
        Assert.Equal("TitleScreen", GameHost.CurrentScreen);

        // After three confirms, a tapped Backspace is expected to leave PlayerSelect in place;
        // only the 60-frame hold below goes back to ModeSelect.
        Play("Return", "wait 60", "Return", "wait 60", "Return", "wait 60", "Backspace", "wait 10");
        Assert.Equal("PlayerSelect", GameHost.CurrentScreen);
        Play("hold Backspace 60", "wait 60");
        Assert.Equal("ModeSelect", GameHost.CurrentScreen);
    }

    [Fact]
    public void FE4_OptionsAreSavedOnLeavingAndBackAfterARestart()
    {
        string data = DataFolder("FE4");
        ToTitle(CustomRuntimePlatforms.Wii, "Pad.A", data);
        // Two Downs from Versus and a confirm open the options; the final B leaves them, and the
        // thirty waited frames let that leaving store the changes.
        Play("Pad.Down", "Pad.Down", "Pad.A", "wait 30",
            "Pad.A", "Pad.Down", "Pad.Down", "Pad.Down", "Pad.Right",            // pause off, ghost alpha up
            "Pad.R", "Pad.Down", "Pad.Down", "Pad.Right", "Pad.Down", "Pad.Right", // HUD layout, language
            "Pad.R", "Pad.Left",                                                    // music one bar less
            "Pad.B", "wait 30");

        // Same data folder and no new DataFolder call, so this restart loads what the first run
        // saved.
        ToTitle(CustomRuntimePlatforms.Wii, "Pad.A", data);
        // The two R presses reach the page where the music bar was lowered, so its bars can be
        // counted.
        Play("Pad.Down", "Pad.Down", "Pad.A", "wait 30", "Pad.R", "Pad.R");

        // One Left on the music bar gives 0.9: each bar is worth 0.1 here, matching the 9 enabled
        // bars checked below.
        Assert.Equal(new object[] { false, GUILayoutType.Corners, InterfaceLanguage.French, 0.9f },
            new object[] { GameOptions.AllowPause, GameOptions.InGameGUILayout, GameOptions.Language, GameOptions.MusicVolume });
        // Only a rise above 0.3 is checked, not an exact ghost alpha.
        Assert.True(GameOptions.GhostAlpha > 0.3f);
        Assert.Equal(0.9f, Music.Volume);
        // The toggle is found by its parent's name among inactive children as well, and must show
        // the loaded false.
        Assert.False(MainScene.Options.GetComponentsInChildren<UIToggle>(true).First(t => t.transform.parent.name == "AllowPause").value);
        Assert.Equal(9, GameHost.Find("Music").GetComponentsInChildren<VolumeBar>().Count(bar => bar.IsEnabled));
    }

    [Fact]
    public void FE5_TheResolutionListChangesTheResolutionAndBackClosesOnlyIt()
    {
        ToTitle(CustomRuntimePlatforms.Standalone, "Return");
        // The last Return opens the resolution list, whose entries are clones, so the selection
        // lands on an item named "ResolutionItem(Clone)".
        Play("DownArrow", "DownArrow", "Return", "wait 30", "E", "DownArrow", "DownArrow", "DownArrow", "DownArrow", "Return", "wait 5");
        Assert.Equal("ResolutionItem(Clone)", Selected());

        // One Down and a confirm pick the second entry, index 1 of Screen.resolutions.
        Play("DownArrow", "Return", "wait 5");

        Resolution second = Screen.resolutions[1];
        Assert.Equal(new[] { second.width, second.height }, new[] { Screen.width, Screen.height });
        // Picking an entry closes the list and gives the selection back to the Resolution item.
        Assert.Equal("Resolution", Selected());

        // Reopened, moved and closed with Backspace and no confirm: the screen, the selection and
        // the width must all stay as they were.
        Play("Return", "wait 5", "DownArrow", "Backspace", "wait 10");
        Assert.Equal(new object[] { "OptionsScreen", "Resolution", second.width }, new object[] { GameHost.CurrentScreen, Selected(), Screen.width });
        Play("Backspace", "wait 40");
        Assert.Equal("TitleScreen", GameHost.CurrentScreen);
    }

    [Fact]
    public void FE6_CreditsScrollStartOverAndReturnToTheTitle()
    {
        ToTitle(CustomRuntimePlatforms.Wii, "Pad.A");
        // Credits are left with B after 120 frames and opened again; ten frames later the panel
        // sits between 1 and 50, so its scroll started over instead of resuming.
        Play("Pad.Down", "Pad.Down", "Pad.Down", "Pad.A", "wait 120", "Pad.B", "wait 30", "Pad.A", "wait 10");
        Assert.Equal("CreditsScreen", GameHost.CurrentScreen);
        Assert.InRange(MainScene.CreditsPanel.transform.localPosition.y, 1f, 50f);

        // Nine hundred frames with no input let the credits run out and return to the title on
        // their own.
        Play("wait 900");

        Assert.Equal("TitleScreen", GameHost.CurrentScreen);
    }

    [Fact]
    public void FE7_QuitEndsTheProgram()
    {
        ToTitle(CustomRuntimePlatforms.Standalone, "Pad.A");
        // Up from Versus wraps to Quit; a pad press works on Standalone too, and quitting only
        // sets a flag the host records.
        Play("Pad.Up", "Pad.A");

        Assert.True(GameHost.QuitRequested);
    }

    [Fact]
    public void FE8_ADisconnectedControllerRaisesTheOverlayUntilItIsBack()
    {
        ToTitle(CustomRuntimePlatforms.Wii, "Pad.A");
        // The press with the Pro1 pad is what ties that pad to Player1, so unplugging it below
        // counts as a player's controller lost.
        Play("Pad.A", "wait 60", "Pad.A", "wait 60", "Pad.A", "wait 60", "Pro1.A", "wait 5");

        GameObject overlay = MainScene.Overlay.GetComponentsInChildren<ControllerDisconnectOverlay>(true)[0].gameObject;
        GameHost.SetConnected("Pro1", false);
        Play("wait 5");
        Assert.True(PlatformOverlayController.IsOverlayOn);
        Assert.True(overlay.activeSelf);
        // Only active sprites are found, so exactly one slot, for the player who lost a pad, must
        // show.
        Assert.Equal(new[] { "Player1" }, overlay.GetComponentsInChildren<UISprite>().Select(slot => slot.name));

        GameHost.SetConnected("Pro1", true);
        Play("wait 5");
        Assert.False(PlatformOverlayController.IsOverlayOn);
        Assert.False(overlay.activeSelf);
    }

    [Fact]
    public void FE9_APlatformDialogHoldsTheMenusUntilAnswered()
    {
        ToTitle(CustomRuntimePlatforms.PS4, "Pad.Cross");
        Sony.PS4Host.SignOut();
        // The Down made while the sign-out dialog is up must not reach the menu: Versus stays
        // selected.
        Play("wait 2", "Pad.Down", "wait 5");
        Assert.True(PlatformOverlayController.IsOverlayOn);
        Assert.Equal("Versus", Selected());

        // Cross answers the dialog; the Down after it is expected to move the menu again.
        Play("Pad.Cross", "wait 2");

        Assert.False(PlatformOverlayController.IsOverlayOn);
        Assert.Equal("TitleScreen", GameHost.CurrentScreen);
        Play("Pad.Down");
        Assert.Equal("Challenge", Selected());
    }

    /// <summary>Options, a best time with its level's version, a ghost (kept locally but on Standalone) and a stat, saved and loaded.</summary>
    [Theory]
    [InlineData(CustomRuntimePlatforms.Standalone)]
    [InlineData(CustomRuntimePlatforms.Wii)]
    [InlineData(CustomRuntimePlatforms.PS4)]
    [InlineData(CustomRuntimePlatforms.XBox)]
    public void FE10_EachBackendSavesAndLoads(CustomRuntimePlatforms platform)
    {
        string data = DataFolder("FE10" + platform);
        // One folder per platform keeps each backend's saves apart.
        Run(platform, data);
        Play("wait 10");
        ChallengeLevelStoredData level = ChallengeLevelManager.GetAllLevels().First();
        GameOptions.AllowSlowMo = false;
        GameOptions.Language = InterfaceLanguage.Spanish;
        ChallengeScoreController.Instance.SetLevelScore(level.id, 21.5f, false);
        UserSaving.GameSaveData.Stats[(int)StatName.HeartHit] = 7;
        UserSaving.SaveGhost(level.id, new byte[] { 4, 5, 6 });
        UserSaving.Save();
        // These frames give the save time to finish before the restart reads it.
        Play("wait 10");

        Run(platform, data);
        Play("wait 10");

        SaveData loaded = UserSaving.GameSaveData;
        Assert.False(GameOptions.AllowSlowMo);
        Assert.Equal(InterfaceLanguage.Spanish, loaded.Language);
        Assert.Equal(21.5f, ChallengeScoreController.Instance.GetLevelScore(level.id));
        // The level's version saved next to its score equals the level's current version.
        Assert.Equal(level.version, loaded.LevelVersions[level.id]);
        // The stat and the ghost are checked only off Standalone, where the game's save is
        // expected to hold both.
        if (platform != CustomRuntimePlatforms.Standalone)
        {
            Assert.Equal(7, loaded.Stats[(int)StatName.HeartHit]);
            // Assert.Single requires exactly one ghost for the level, with the bytes written
            // above.
            Assert.Equal(new byte[] { 4, 5, 6 }, Assert.Single(UserSaving.LoadGhost(level.id)).ghostData);
        }
    }

    /// <summary>A PS4 save that fails once (its file can't be written for a frame) leaves the saved game and the options as they were.</summary>
    [Fact]
    public void FE10_AFailedPs4SaveKeepsTheSavedGame()
    {
        string data = DataFolder("FE10PS4Error");
        Run(CustomRuntimePlatforms.PS4, data);
        Play("wait 10");
        // A first save that succeeds records AllowSlowMo false.
        GameOptions.AllowSlowMo = false;
        UserSaving.Save();
        Play("wait 10");
        // A directory with the temporary file's name stops that file from being written, so the
        // next save fails.
        string blocker = System.IO.Path.Combine(data, "ps4-savedata", "user0", "autoSaveData", "StarwhalSave.tmp");
        System.IO.Directory.CreateDirectory(blocker);
        UserSaving.Save();
        // The block is lifted after one frame, so only this one save attempt meets it.
        Play("wait 1");
        System.IO.Directory.Delete(blocker);
        Play("wait 10");
        // After the failure the saving icon must be off again.
        Assert.False(UserSaving.SavingIcon.activeSelf);

        Run(CustomRuntimePlatforms.PS4, data);
        Play("wait 10");
        // After a restart the value from the first save must still be there.
        Assert.False(GameOptions.AllowSlowMo);
    }

    /// <summary>Heart Throb won with one capture: the achievement reaches the platform; after a restart the platform has it and the round's stat.</summary>
    [Theory]
    [InlineData(CustomRuntimePlatforms.Standalone, "Pad.A", "Pad.RB", "achievements [MineAllMine]")]
    [InlineData(CustomRuntimePlatforms.PS4, "Pad.Cross", "Pad.R1", "trophies [304]")]
    [InlineData(CustomRuntimePlatforms.XBox, "Pad.A", "Pad.RB", "active user 1, achievements [404]")]
    [InlineData(CustomRuntimePlatforms.Wii, "Pad.A", "Pad.Plus", "the TV picture")]
    public void FE10_FE11_ARoundsAchievementAndStatReachThePlatform(CustomRuntimePlatforms platform, string confirm, string addAI, string awarded)
    {
        string data = DataFolder("FE11" + platform);
        ToTitle(platform, confirm, data);
        // After the joins, addAI brings in an AI opponent; the trigger line touches Player1's body
        // section with the Gauntlet as the one capture, and 700 frames let the round finish.
        Play(confirm, "wait 60", "Pad.Right", "wait 20", "Pad.Right", "wait 20", "Pad.Right", "wait 20", "Pad.Right", "wait 20",
            confirm, "wait 60", confirm, "wait 60", confirm, "wait 5", addAI, "wait 5", confirm, "wait 5", confirm, "wait 5",
            confirm, "wait 60", confirm, "wait 60", confirm, "wait 400", "trigger Player1/Body/Section0 Gauntlet", "wait 700");

        Run(platform, data);
        Play("wait 10");
        // Checked after a restart, so the award and the RoundsOfVersusMode stat must have been
        // stored on the platform, not only held in memory.
        Assert.Contains(awarded + ", stats [RoundsOfVersusMode 1,", MainScene.PlatformState());
    }

    /// <summary>Last Man Standing counts the heart hits, Score Attack the points, on from the stat Steam holds from earlier runs.</summary>
    [Theory]
    [InlineData(0, 3, "HeartHit")]
    [InlineData(1, 5, "PointInScoreAttack")]
    public void AMatchCountsItsHeartHitsOrPointsOnFromSteamsStat(int modeRights, int hits, string stat)
    {
        ToTitle(CustomRuntimePlatforms.Standalone, "Return");
        // Steam is given 10 and it is stored before the match, so the expected count starts from
        // there.
        Steamworks.SteamInterface.Stats.SetStat(stat, 10);
        Steamworks.SteamInterface.Stats.StoreStats();
        Play("Return", "wait 60");
        // No Right press picks Last Man Standing, one picks Score Attack.
        for (int i = 0; i < modeRights; i++)
        {
            Play("RightArrow", "wait 20");
        }
        Play("Return", "wait 60", "Return", "wait 60", "Return", "wait 5", "Equals", "wait 5", "Return", "wait 5", "Return", "wait 5",
            "Return", "wait 60", "Return", "wait 60", "Return", "wait 400");
        for (int i = 0; i < hits; i++)
        {
            // Each trigger puts Player1's tusk on Player2's heart; 70 frames let every hit count
            // before the next.
            Play("trigger Player1/Tusk Player2/Heart", "wait 70");
        }
        Play("wait 700");

        // For example three hits from 10 must show "HeartHit 13".
        Assert.Contains(stat + " " + (10 + hits), MainScene.PlatformState());
    }

    [Fact]
    public void FE12_MusicAdvancesFadesForALoadDucksAndEffectsPlay()
    {
        ToTitle(CustomRuntimePlatforms.Standalone, "Return");
        AudioClip first = Music.Clip;
        // After this long wait the track is expected to have moved on to another clip.
        Play("wait 7200");
        Assert.NotSame(first, Music.Clip);

        Play("Return", "wait 1");
        FXAudioSource[] effects = ((AudioContainer)UnityEngine.Object.FindObjectOfType(typeof(AudioContainer))).FXAudioSources;
        // One frame after the confirm, some effect source must already be playing the UI select
        // sound.
        Assert.Contains(effects, fx => fx.IsPlaying && fx.CurrentAudioSource.Clip.name == "SFX_UISelectOption");

        Play("wait 60", "Return", "wait 60", "Return", "wait 60", "Return", "wait 5", "Equals", "wait 5", "Return", "wait 5",
            "Return", "wait 5", "Return", "wait 60", "Return", "wait 60", "Return", "wait 400");
        Assert.Equal("GameScreen", GameHost.CurrentScreen);
        // Inside the game the music is at full volume once the load's fade is done.
        Assert.Equal(1f, Music.Volume);

        Play("trigger Player1/Tusk Player2/Heart");
        // A heart hit ducks the music to 0.1 at once, within three decimal places.
        Assert.Equal(0.1f, Music.Volume, 3);
        Play("wait 60");
        // Sixty frames later the music is back at full volume.
        Assert.Equal(1f, Music.Volume);
    }
}
