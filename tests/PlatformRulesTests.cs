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
        EngineHost.Reset();
    }

    private static GameObject UsePlatform(CustomRuntimePlatforms platform)
    {
        GameObject go = null;
        EngineHost.BuildScene(() =>
        {
            go = new GameObject("Managers");
            go.AddComponent<PlatformController>();
            typeof(PlatformController).GetField("_DebugPlatform", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(go.GetComponent<PlatformController>(), platform);
        });
        return go;
    }

    [Theory]
    [InlineData(CustomRuntimePlatforms.Standalone, true)]
    [InlineData(CustomRuntimePlatforms.Wii, false)]
    public void SteamOverlayTurnsTheOverlayOnAndOffOnlyOnStandalone(CustomRuntimePlatforms platform, bool follows)
    {
        UsePlatform(platform).AddComponent<PlatformOverlayController>();
        List<bool> toggles = new List<bool>();
        Action<bool> listener = toggles.Add;
        PlatformOverlayController.RegisterOverlayEvent(listener);
        EngineHost.RunFrame();

        Steamworks.SteamInterface.SetOverlayActive(true);
        EngineHost.RunFrame();
        bool onWhileOpen = PlatformOverlayController.IsOverlayOn;
        Steamworks.SteamInterface.SetOverlayActive(false);
        EngineHost.RunFrame();
        PlatformOverlayController.UnregisterOverlayEvent(listener);

        Assert.Equal(follows, onWhileOpen);
        Assert.False(PlatformOverlayController.IsOverlayOn);
        Assert.Equal(follows ? new[] { true, false } : new bool[0], toggles);
    }

    [Fact]
    public void UsernameLabelShowsTheNicknameOfItsIdAndKeepsItsTextForNone()
    {
        Environment.SetEnvironmentVariable("STEAM_USER_NAME", "Whaler");
        Steamworks.Shutdown();
        UsePlatform(CustomRuntimePlatforms.Standalone);
        SteamUsernameLabel serialized = null, empty = null;
        EngineHost.BuildScene(() =>
        {
            serialized = new GameObject("Name").AddComponent<UILabel>().gameObject.AddComponent<SteamUsernameLabel>();
            typeof(SteamUsernameLabel).GetField("steamID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(serialized, SteamUser.GetThisUserID());
            UILabel label = new GameObject("Empty").AddComponent<UILabel>();
            label.text = "Player 1";
            empty = label.gameObject.AddComponent<SteamUsernameLabel>();
        });

        Assert.Equal("Whaler", serialized.GetComponent<UILabel>().text);
        Assert.Equal("Player 1", empty.GetComponent<UILabel>().text);
        empty.SteamID = 12345;
        Assert.Equal("[unknown]", empty.GetComponent<UILabel>().text);
        Assert.True(StarwhalUser.IsSignedIn && StarwhalUser.IsOnline());
        Assert.Equal("Whaler", StarwhalUser.GetUsername(SteamUser.GetThisUserID()));
    }

    private void StartNp()
    {
        GameObject services = UsePlatform(CustomRuntimePlatforms.PS4);
        services.AddComponent<NPPrep>();
        services.AddComponent<PSUser>();
    }

    [Fact]
    public void NpStartUpSignsInFetchesTheProfileAndFollowsTheConnection()
    {
        StartNp();
        EngineHost.RunFrames(3);

        Assert.Equal(PS4Host.UserName, PSUser.CachedUserProfile.onlineID);
        Assert.Contains("*NPPrep* Trophies are available.", log);
        Assert.True(NPPrep.IsConnected && StarwhalUser.IsOnline());

        PS4Host.SetConnection(false);
        EngineHost.RunFrame();
        Assert.False(NPPrep.IsConnected || StarwhalUser.IsOnline());
        PS4Host.SetConnection(true);
        EngineHost.RunFrame();
        Assert.True(NPPrep.IsConnected && StarwhalUser.IsOnline());
    }

    [Fact]
    public void SignInAndProfileErrorsAreLoggedWithTheirCodes()
    {
        PS4Host.SignedIn = false;
        StartNp();
        EngineHost.RunFrames(2);
        Assert.Contains("*PSUser* User: NP_ERR_NOT_SIGNED_IN, sce error 0x80550006", log);

        PS4Host.SignIn();
        PS4Host.SignOut();
        EngineHost.RunFrames(2);
        Assert.Contains("OnUserProfileError: User: NP_ERR_NOT_SIGNED_IN, sce error: 80550006", log);
    }

    [Fact]
    public void XboxPrepTakesTheSignedInUserAndFollowsTheOnlineState()
    {
        UsePlatform(CustomRuntimePlatforms.XBox).AddComponent<XboxOnePrep>();
        Assert.Equal(XboxOneHost.UserId, XboxOnePrep.ActiveUserID);
        Assert.True(StarwhalUser.IsOnline());

        XboxOneHost.SetOnlineState(XboxOneOnlineState.Offline);
        Assert.True(StarwhalUser.IsSignedIn);
        Assert.False(StarwhalUser.IsOnline());
    }

    [Fact]
    public void WiiUGamePadJoinsWithAAndLeavesWithBOnlyWhileShown()
    {
        EngineHost.Platform = RuntimePlatform.WiiU;
        UsePlatform(CustomRuntimePlatforms.Wii);
        PlayerControlManager.SetupPossiblePlayerControls();
        WiiUReadyUp readyUp = null;
        EngineHost.BuildScene(() =>
        {
            GameObject go = new GameObject("WiiUReadyUp");
            readyUp = go.AddComponent<WiiUReadyUp>();
            foreach (string sprite in new[] { "_CheckmarkSprite", "_JoinButtonSprite", "_LeaveInfo" })
            {
                typeof(WiiUReadyUp).GetField(sprite, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .SetValue(readyUp, new GameObject(sprite).AddComponent<UISprite>());
            }
            foreach (string texture in new[] { "_GamepadSprite", "_BubbleSprite" })
            {
                typeof(WiiUReadyUp).GetField(texture, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .SetValue(readyUp, new Texture2D(64, 64));
            }
        });
        int changes = 0;
        readyUp.ReadyChanged += () => changes++;
        WiiUGamePad pad = WiiUInput.GetGamePad();
        Action<WiiUGamePadButton> press = button =>
        {
            pad.SetButton(button, true);
            EngineHost.RunFrame();
            pad.SetButton(button, false);
            EngineHost.RunFrame();
        };

        readyUp.Show();
        press(WiiUGamePadButton.A);
        Assert.True(readyUp.IsReady);
        Assert.IsType<WiiGamepadControl>(Assert.Single(PlayerControlManager.ActivePlayerControls));
        EngineHost.RunFrames(40);
        UISprite checkmark = GameObject.Find("_CheckmarkSprite").GetComponent<UISprite>();
        Assert.True(checkmark.gameObject.activeSelf && checkmark.fillAmount == 1f);

        press(WiiUGamePadButton.B);
        Assert.False(readyUp.IsReady || checkmark.gameObject.activeSelf);
        Assert.Empty(PlayerControlManager.ActivePlayerControls);

        readyUp.Hide();
        press(WiiUGamePadButton.A);
        Assert.False(readyUp.IsReady);
        Assert.Equal(2, changes);
    }
}
