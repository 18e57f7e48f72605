/*
 * Checks single platform components in a bare engine scene rather than a full game: the Steam
 * username label, PS4 NP sign-in, profile and connection, Wii U ready-up, and the loading screen.
 * The constructor resets the engine and collects every log line. UsePlatform builds a scene
 * holding a Managers object whose PlatformController is set to the wanted platform, and the tests
 * add components to it or build more scenes. Dispose resets the engine, sets back standalone and
 * the statics the tests change, and resets once more.
 */
using System;
using System.Collections.Generic;
using ConsoleUtils;
using Sony;
using UnityEngine;
using Xunit;

public class PlatformRulesTests : IDisposable
{
    private readonly List<string> log = new List<string>();

    public PlatformRulesTests()
    {
        EngineHost.Reset();
        EngineHost.Log += (kind, text) => log.Add(text);
    }

    public void Dispose()
    {
        EngineHost.Reset();
        UsePlatform(CustomRuntimePlatforms.Standalone);
        NPPrep.IsConnected = false;
        XboxOnePrep.ActiveUserID = -1;
        PlayerControlManager.ClearPlayerControls();
        Environment.SetEnvironmentVariable("STEAM_USER_NAME", null);
        WiiUCore.gamePadSource = WiiUCore.tvSource;
        EngineHost.Reset();
    }

    private static GameObject UsePlatform(CustomRuntimePlatforms platform)
    {
        GameObject go = null;
        EngineHost.BuildScene(() =>
        {
            go = new GameObject("Managers");
            // This sets the controller's _DebugPlatform field, which picks the platform for the
            // scene.
            MainScene.Set(go.AddComponent<PlatformController>(), "_DebugPlatform", platform);
        });
        return go;
    }

    [Fact]
    public void UsernameLabelKeepsItsTextWithoutAnIdAndShowsTheNicknameOfOneSet()
    {
        // The username comes from the STEAM_USER_NAME variable, set before Steamworks is shut down
        // and the scene is built. Dispose clears it again.
        Environment.SetEnvironmentVariable("STEAM_USER_NAME", "Whaler");
        Steamworks.Shutdown();
        UsePlatform(CustomRuntimePlatforms.Standalone);
        SteamUsernameLabel name = null;
        EngineHost.BuildScene(() => name = MainScene.Label(null, "Name", "Player 1").gameObject.AddComponent<SteamUsernameLabel>());
        UILabel label = name.GetComponent<UILabel>();

        // With no SteamID set, the label keeps the text it was created with.
        Assert.Equal("Player 1", label.text);
        name.SteamID = SteamUser.GetThisUserID();
        Assert.Equal("Whaler", label.text);
    }

    private void StartNp()
    {
        // NPPrep and PSUser are added to the same Managers object, after the PS4 platform is
        // chosen.
        GameObject services = UsePlatform(CustomRuntimePlatforms.PS4);
        services.AddComponent<NPPrep>();
        services.AddComponent<PSUser>();
    }

    [Fact]
    public void NpStartUpSignsInFetchesTheProfileAndFollowsTheConnection()
    {
        StartNp();
        // Three frames are enough for sign-in, the trophy check and the profile fetch.
        EngineHost.RunFrames(3);

        Assert.Equal(PS4Host.UserName, PSUser.CachedUserProfile.onlineID);
        Assert.Contains("*NPPrep* Trophies are available.", log);
        Assert.True(NPPrep.IsConnected && StarwhalUser.IsOnline());

        // A connection change reaches both NPPrep.IsConnected and StarwhalUser.IsOnline within one
        // frame, in either direction.
        PS4Host.SetConnection(false);
        EngineHost.RunFrame();
        Assert.False(NPPrep.IsConnected || StarwhalUser.IsOnline());
        PS4Host.SetConnection(true);
        EngineHost.RunFrame();
        Assert.True(NPPrep.IsConnected && StarwhalUser.IsOnline());
    }

    [Fact]
    public void SignInAndProfileErrorsAreLogged()
    {
        // Being signed out before start-up makes PSUser log NP_ERR_NOT_SIGNED_IN.
        PS4Host.SignedIn = false;
        StartNp();
        EngineHost.RunFrames(2);
        Assert.Contains(log, line => line.StartsWith("*PSUser* User: NP_ERR_NOT_SIGNED_IN"));

        // Signing in and out with no frame between them makes the profile fetch fail, which goes
        // through OnUserProfileError.
        PS4Host.SignIn();
        PS4Host.SignOut();
        EngineHost.RunFrames(2);
        Assert.Contains(log, line => line.StartsWith("OnUserProfileError: User: NP_ERR_NOT_SIGNED_IN"));
    }

    [Fact]
    public void WiiUReadyUpFillsItsCheckmarkAndTakesNoInputWhileHidden()
    {
        // The engine runs as Wii U here, before the Wii platform and its possible controls are set
        // up.
        EngineHost.Platform = RuntimePlatform.WiiU;
        UsePlatform(CustomRuntimePlatforms.Wii);
        PlayerControlManager.SetupPossiblePlayerControls();
        WiiUReadyUp readyUp = null;
        EngineHost.BuildScene(() =>
        {
            GameObject go = new GameObject("WiiUReadyUp");
            readyUp = go.AddComponent<WiiUReadyUp>();
            // These are the sprites and textures the ready-up needs, filled in by field name as a
            // scene would fill them.
            foreach (string sprite in new[] { "_CheckmarkSprite", "_JoinButtonSprite", "_LeaveInfo" })
            {
                MainScene.Set(readyUp, sprite, new GameObject(sprite).AddComponent<UISprite>());
            }
            foreach (string texture in new[] { "_GamepadSprite", "_BubbleSprite" })
            {
                MainScene.Set(readyUp, texture, new Texture2D(64, 64));
            }
        });
        int changes = 0;
        readyUp.ReadyChanged += () => changes++;
        WiiUGamePad pad = WiiUInput.GetGamePad();
        // A press holds the button for one frame and releases it for one frame.
        Action<WiiUGamePadButton> press = button =>
        {
            pad.SetButton(button, true);
            EngineHost.RunFrame();
            pad.SetButton(button, false);
            EngineHost.RunFrame();
        };

        readyUp.Show();
        press(WiiUGamePadButton.A);
        UISprite checkmark = GameObject.Find("_CheckmarkSprite").GetComponent<UISprite>();
        // After 40 frames the checkmark's fill has reached 1.
        EngineHost.RunFrames(40);
        Assert.True(checkmark.gameObject.activeSelf && checkmark.fillAmount == 1f);
        // GameObject.Find skips inactive objects, so a null result means the join button sprite is
        // hidden.
        Assert.Null(GameObject.Find("_JoinButtonSprite"));

        press(WiiUGamePadButton.B);
        Assert.False(readyUp.IsReady || checkmark.gameObject.activeSelf);

        readyUp.Hide();
        press(WiiUGamePadButton.A);
        Assert.False(readyUp.IsReady);
        // The count of 2 is the ready and the unready. The A press while hidden changed nothing.
        Assert.Equal(2, changes);
    }

    [Fact]
    public void LoadingScreenRoutesTheGamePadToTheTvPictureAndLoadsTheMainScene()
    {
        bool loaded = false;
        // The flag turns true when the loading screen loads MainScene.
        EngineHost.RegisterScene("MainScene", () => loaded = true);
        EngineHost.BuildScene(() => new GameObject("LoadingScreen").AddComponent<LoadingScreen>());
        // The GamePad is routed to its own picture first, so the test sees the loading screen set
        // it back to the TV picture.
        WiiUCore.gamePadSource = (int)WiiUCameraTarget.GamePad;

        EngineHost.RunFrames(2);
        Assert.Equal(WiiUCore.tvSource, WiiUCore.gamePadSource);
        Assert.True(loaded);
    }
}
