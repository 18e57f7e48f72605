/*
 * Runs platform jobs on the full game. They cover the Steam name label and overlay, PS4 sign-in,
 * the signed-out dialog and ranking refusals, the Xbox engagement screen, user switching,
 * connection loss and suspend, and the Wii U GamePad picture and ready-up. Each test starts a new
 * game with Game.Start and drives it with presses and frame runs, reading the result from
 * GameHost.CurrentScreen and MainScene.PlatformState. The log field gathers engine log lines so
 * tests can assert on messages. After each test, Dispose restarts a standalone game and sets back
 * the platform statics the tests change.
 */
using System;
using System.Collections.Generic;
using ConsoleUtils;
using Sony;
using UnityEngine;
using Xunit;

public class PlatformJobTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new instance for each test, so this list starts empty every time.
    /// </summary>
    private readonly List<string> log = new List<string>();

    /// <summary>
    /// Five frames let the game load. The continue button passes the first screen, and 60 frames
    /// cover the transition. The closing assert makes a failed start fail here rather than in a
    /// later step.
    /// </summary>
    private void StartAtTitle(CustomRuntimePlatforms platform, string continueButton)
    {
        Game.Start(platform);
        EngineHost.Log += (kind, text) => log.Add(text);
        GameHost.RunFrames(5);
        GameHost.Press(continueButton);
        GameHost.RunFrames(60);
        Assert.Equal("TitleScreen", GameHost.CurrentScreen);
    }

    public void Dispose()
    {
        // The standalone restart comes first; after it, the connection flag, the active Xbox user
        // and the GamePad picture source are set back.
        GameHost.Start(CustomRuntimePlatforms.Standalone);
        NPPrep.IsConnected = false;
        XboxOnePrep.ActiveUserID = -1;
        WiiUCore.gamePadSource = WiiUCore.tvSource;
        EngineHost.Reset();
    }

    [Fact]
    public void PL1_SteamUserNameLabelAndOverlay()
    {
        StartAtTitle(CustomRuntimePlatforms.Standalone, "Return");
        Assert.True(StarwhalUser.IsSignedIn);
        Assert.Equal(StarwhalUser.GetUsername(SteamUser.GetThisUserID()), MainScene.SteamName.GetComponent<UILabel>().text);

        // With the Steam overlay on, input is held: the Return press below leaves the title screen
        // where it is.
        Steamworks.SteamInterface.SetOverlayActive(true);
        GameHost.RunFrame();
        Assert.True(PlatformOverlayController.IsOverlayOn);
        GameHost.Press("Return");
        GameHost.RunFrames(30);
        Assert.Equal("TitleScreen", GameHost.CurrentScreen);

        Steamworks.SteamInterface.SetOverlayActive(false);
        GameHost.RunFrame();
        Assert.False(PlatformOverlayController.IsOverlayOn);

        // These presses take the keyboard and one AI through the lobby and level select into a
        // match. It is the same route that ToMatch in the versus tests takes.
        Presses(60, "Return", "Return", "Return");
        Presses(5, "Return", "Equals", "Return", "Return");
        Presses(60, "Return", "Return");
        Presses(400, "Return");
        Assert.Equal("GameScreen", GameHost.CurrentScreen);
        Steamworks.SteamInterface.SetOverlayActive(true);
        GameHost.RunFrames(2);
        // Turning the overlay on during a match pauses it. The state string also shows both joined
        // players' controls locked, and both unlocked once the overlay goes off.
        Assert.Equal("PauseScreen", GameHost.CurrentScreen);
        Assert.Contains("overlay on, user signed in, online, players locked 2/2", MainScene.PlatformState());
        Steamworks.SteamInterface.SetOverlayActive(false);
        GameHost.RunFrame();
        Assert.Contains("overlay off, user signed in, online, players locked 0/2", MainScene.PlatformState());
    }

    [Fact]
    public void PL2_Ps4SignInProfileAndSignedOutDialog()
    {
        StartAtTitle(CustomRuntimePlatforms.PS4, "Pad.Cross");
        Assert.Equal(PS4Host.UserName, PSUser.CachedUserProfile.onlineID);
        Assert.True(StarwhalUser.IsOnline());

        // Signing out on the PS4 host switches the state to signed out and offline, with the
        // overlay on. It also opens the PSN_Signed_Out dialog, which is the last item of the state
        // string.
        PS4Host.SignOut();
        GameHost.RunFrame();
        Assert.Contains("overlay on, user signed out, offline", MainScene.PlatformState());
        Assert.EndsWith("dialog \"PSN_Signed_Out\"", MainScene.PlatformState());

        // A Cross press closes the dialog, takes the overlay down and leaves the title screen in
        // place. The PS4 overlay logs that it handled the press.
        GameHost.Press("Pad.Cross");
        Assert.DoesNotContain("dialog", MainScene.PlatformState());
        Assert.Equal("TitleScreen", GameHost.CurrentScreen);
        Assert.False(PlatformOverlayController.IsOverlayOn);
        Assert.Contains("*PS4Overlay* Got a generic continue/OK event", log);
    }

    [Theory]
    [InlineData(false, "Age Restriction")]
    [InlineData(true, "Patch Available")]
    public void PL2_TheRankingServersRefusalShowsItsDialog(bool patchAvailable, string dialog)
    {
        StartAtTitle(CustomRuntimePlatforms.PS4, "Pad.Cross");
        // Each case sets exactly one cause of refusal: no patch with an underage user gives Age
        // Restriction, and an available patch gives Patch Available.
        PS4Host.UnderAge = !patchAvailable;
        PS4Host.PatchAvailable = patchAvailable;
        // These presses walk from the title through the menus. The final Triangle press and the 60
        // frames after it lead to the ranking request whose refusal the dialog reports.
        Game.Play("Pad.Down", "Pad.Cross", "wait 30", "Pad.Cross", "wait 5", "Pad.Cross", "wait 5", "Pad.Cross", "wait 5", "Pad.Cross", "wait 30",
            "Pad.Cross", "wait 30", "Pad.Cross", "wait 40", "Pad.Triangle", "wait 60");
        Assert.EndsWith("dialog \"" + dialog + "\"", MainScene.PlatformState());
    }

    [Fact]
    public void PL3_XboxEngagementUsersPresenceDialogsAndSuspend()
    {
        // Xbox starts on the engagement screen rather than the title, so this test does without
        // StartAtTitle.
        Game.Start(CustomRuntimePlatforms.XBox);
        EngineHost.Log += (kind, text) => log.Add(text);
        GameHost.RunFrames(30);
        Assert.Equal("EngagementScreen", GameHost.CurrentScreen);
        Assert.DoesNotContain(log, line => line.Contains("NullReferenceException"));
        GameHost.Press("Pad.A");
        GameHost.RunFrames(60);
        Assert.Equal("TitleScreen", GameHost.CurrentScreen);

        // Signing in user 2 makes it the active user within three frames, and the game sets that
        // user's presence to menu.
        XboxOneHost.SignIn(2, "Second", "1000000000000002");
        GameHost.RunFrames(3);
        Assert.Equal(2, XboxOnePrep.ActiveUserID);
        Assert.Contains("setting presence for user id2 to menu", log);

        // Going offline keeps the user signed in but opens the Connection Lost dialog, and Pad.A
        // closes it.
        XboxOneHost.SetOnlineState(XboxOneOnlineState.Offline);
        Assert.Contains("overlay on, user signed in, offline", MainScene.PlatformState());
        Assert.EndsWith("dialog \"Connection Lost\"", MainScene.PlatformState());
        GameHost.Press("Pad.A");
        Assert.DoesNotContain("dialog", MainScene.PlatformState());

        Program.Commands["suspend"](new[] { "suspend" });
        // The resume argument is in seconds, so 2.5 is logged as the TimeSpan 00:00:02.5000000.
        Program.Commands["resume"](new[] { "resume", "2.5" });
        Assert.Contains("Suspending game", log);
        Assert.Contains("FromC#: Resuming: Time Suspended = 00:00:02.5000000", log);

        // Signing out the active user shows as signed out within two frames.
        XboxOneHost.SignOut(2);
        GameHost.RunFrames(2);
        Assert.Contains("user signed out", MainScene.PlatformState());
    }

    /// <summary>
    /// The given number of frames runs after every press, not once after the whole list.
    /// </summary>
    private static void Presses(int frames, params string[] names)
    {
        foreach (string name in names)
        {
            GameHost.Press(name);
            GameHost.RunFrames(frames);
        }
    }

    [Fact]
    public void PL4_WiiUGamePadPictureAndJoinInTheHeartDropLobby()
    {
        Game.Start(CustomRuntimePlatforms.Wii);
        GameHost.RunFrames(5);
        // Two A presses pass the first screens, and five Right steps of 20 frames each move to
        // Heart Drop. Two more A presses then reach player select.
        Presses(60, "Pad.A", "Pad.A");
        Presses(20, "Pad.Right", "Pad.Right", "Pad.Right", "Pad.Right", "Pad.Right");
        Presses(60, "Pad.A", "Pad.A");
        Assert.Equal("PlayerSelect", GameHost.CurrentScreen);
        Assert.True(MatchTypeController.IsCurrentMatchType(MatchType.HeartDrop));
        // In Heart Drop the GamePad shows its own picture instead of the TV's.
        Assert.Equal((int)WiiUCameraTarget.GamePad, WiiUCore.gamePadSource);

        WiiUReadyUp readyUp = UnityEngine.Object.FindObjectOfType<WiiUReadyUp>();
        // Readying adds the GamePad's control to the active controls, and B removes it again.
        Presses(40, "Pad.A");
        Assert.True(readyUp.IsReady);
        Assert.Contains(PlayerControlManager.ActivePlayerControls, control => control is WiiGamepadControl);
        Presses(5, "Pad.B");
        Assert.False(readyUp.IsReady);
        Assert.DoesNotContain(PlayerControlManager.ActivePlayerControls, control => control is WiiGamepadControl);
    }

    [Theory]
    [InlineData(MatchType.BombAttack, false, WiiUCameraTarget.GamePad)]
    [InlineData(MatchType.BombAttack, true, WiiUCameraTarget.TV)]
    [InlineData(MatchType.LastManStanding, false, WiiUCameraTarget.TV)]
    public void GamePadShowsItsOwnPictureOnlyInVersusHeartDropAndBombAttack(MatchType type, bool challenge, WiiUCameraTarget shown)
    {
        // Each case sets the match type and challenge flag directly rather than through menus,
        // then has the camera manager pick the picture. Only versus Bomb Attack keeps the
        // GamePad's own picture in these cases.
        Game.Start(CustomRuntimePlatforms.Wii);
        GameHost.RunFrames(3);
        MatchTypeController.ChangeMatchType(type);
        SingletonBase<PlayerOptions>.Instance.IsInChallengeMode = challenge;

        WiiUCameraManager.CheckMode();
        // A TV result is compared with WiiUCore.tvSource, and a GamePad result with the enum's own
        // integer value.
        Assert.Equal(shown == WiiUCameraTarget.TV ? WiiUCore.tvSource : (int)shown, WiiUCore.gamePadSource);
        // This runs only when the assert passes. A failing assert throws before it.
        SingletonBase<PlayerOptions>.Instance.IsInChallengeMode = false;
    }
}
