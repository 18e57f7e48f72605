using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The rule every platform job rests on: the platform chosen at start picks the saving backend, the controls, the
// leaderboard backend, the overlay and the user.
public class PlatformChoiceTests
{
    private static object Static(Type type, string field)
    {
        return type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
    }

    [Theory]
    [InlineData(CustomRuntimePlatforms.Standalone, typeof(StandaloneUserSaving), typeof(KeyboardControl), typeof(SteamLeaderboard), typeof(SteamOverlay), true)]
    [InlineData(CustomRuntimePlatforms.Wii, typeof(WiiUUserSaving), typeof(WiiGamepadControl), null, null, false)]
    [InlineData(CustomRuntimePlatforms.PS4, typeof(PS4UserSaving), typeof(PlaystationBaseControl), typeof(PSLeaderboard), typeof(PS4Overlay), true)]
    [InlineData(CustomRuntimePlatforms.XBox, typeof(XboxOneUserSaving), typeof(XboxOneGamepadControl), typeof(XboxOneLeaderboard), typeof(XboxOneOverlay), true)]
    public void ThePlatformChosenAtStartPicksItsBackends(CustomRuntimePlatforms platform, Type saving, Type control, Type leaderboard, Type overlay, bool signedIn)
    {
        // A new process has no leaderboard backend yet; the last game's would otherwise still be set.
        Leaderboard.Initialize(null);
        Game.Start(platform);
        GameHost.RunFrames(10);

        Assert.Equal(platform, PlatformController.GetCurrentPlatform());
        Assert.IsType(saving, Static(typeof(UserSaving), "_CurrentSavingSystem"));
        Assert.Contains(PlayerControlManager.PossiblePlayerControls, c => c.GetType() == control);
        Assert.Equal(leaderboard, Static(typeof(Leaderboard), "_Leaderboard")?.GetType());
        PlatformOverlayController controller = UnityEngine.Object.FindObjectOfType<PlatformOverlayController>();
        Assert.Equal(overlay, typeof(PlatformOverlayController).GetField("currentPlatformOverlay", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(controller)?.GetType());
        Assert.Equal(signedIn, StarwhalUser.IsSignedIn);
    }
}
