// The rules the front-end jobs rest on: menu linking, the state manager, dialogs one at a time, silencing the music.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FrontEndRulesTests
{
    /// <summary>Items link top to bottom by height, not wrapping at the ends when wrapping is off; a Windows-only item is dropped elsewhere.</summary>
    [Fact]
    public void MenuItemsLinkByHeightWithoutWrapping()
    {
        EngineHost.Reset();
        EngineHost.Platform = RuntimePlatform.WiiU;
        MenuItemBase top = null, middle = null, bottom = null;
        EngineHost.BuildScene(() =>
        {
            GameObject menu = new GameObject("Menu");
            MainScene.Set(menu.AddComponent<MenuItemLinker>(), "_AllowCircularLink", false);
            bottom = MainScene.Item(menu, "Bottom", -2);
            top = MainScene.Item(menu, "Top", 5);
            MainScene.Item(menu, "WindowsOnly", 0).gameObject.AddComponent<WindowsOnlyItem>();
            middle = MainScene.Item(menu, "Middle", 1);
        });

        MenuItemChanger first = top.GetComponent<MenuItemChanger>(), last = bottom.GetComponent<MenuItemChanger>();
        Assert.Same(middle, first.OnDownItem);
        Assert.Same(bottom, middle.GetComponent<MenuItemChanger>().OnDownItem);
        Assert.Null(last.OnDownItem);
        Assert.Null(first.OnUpItem);
    }

    /// <summary>
    /// A change waits for the end of the frame; a suspend keeps the old screen shown and enters the new one; a
    /// resume exits the new one and returns to the old without entering it again.
    /// </summary>
    [Fact]
    public void StateManagerChangesSuspendsAndResumes()
    {
        EngineHost.Reset();
        MainScene.Build(CustomRuntimePlatforms.Wii);
        EngineHost.RunFrames(3);
        ScreenManager screens = MainScene.Screens;
        Assert.Equal("SplashScreenController", screens.GetCurrentStateName());

        screens.ChangeState<CreditsScreen>();
        Assert.Equal("SplashScreenController", screens.GetCurrentStateName());
        EngineHost.RunFrame();
        Assert.Equal("CreditsScreen", screens.GetCurrentStateName());
        Assert.False(screens.GetComponentsInChildren<SplashScreenController>(true)[0].gameObject.activeSelf);

        screens.SuspendState<OptionsScreen>();
        Assert.Equal("OptionsScreen", screens.GetCurrentStateName());
        Assert.True(MainScene.Credits.gameObject.activeSelf);
        Assert.True(MainScene.Options.gameObject.activeSelf);

        Vector3 creditsAt = GameObject.Find("CreditsPanel").transform.localPosition;
        screens.ResumeState<CreditsScreen>();
        EngineHost.RunFrame();
        Assert.Equal("CreditsScreen", screens.GetCurrentStateName());
        Assert.False(MainScene.Options.gameObject.activeSelf);
        Assert.True(GameObject.Find("CreditsPanel").transform.localPosition.y > creditsAt.y);
    }

    /// <summary>
    /// A Yes/No dialog over the title (PS4, whose overlay takes the menus' input while a dialog is up): the cursor moves
    /// to No and A answers it; an Ok asked for meanwhile, twice, waits its turn once; no press reaches the menu under them.
    /// </summary>
    [Fact]
    public void DialogsAnswerByControlsOneAtATime()
    {
        FrontEndJobTests.Run(CustomRuntimePlatforms.PS4);
        Game.Play("wait 10", "Pad.Cross", "wait 60");
        List<string> answers = new List<string>();
        MainScene.Dialogs.AddEventMappings(new List<DialogContextMapping>
        {
            new DialogContextMapping(PS4DialogContext.ResetSaveWarning, DialogEventType.Yes, () => answers.Add("yes")),
            new DialogContextMapping(PS4DialogContext.ResetSaveWarning, DialogEventType.No, () => answers.Add("no")),
            new DialogContextMapping(PS4DialogContext.ResetSave, DialogEventType.Ok, () => answers.Add("ok"))
        });

        MainScene.Dialogs.TryShowDialog(new ModalDialogInfo(ModalDialogType.YesNo, PS4DialogContext.ResetSaveWarning));
        ModalDialogInfo ok = new ModalDialogInfo(ModalDialogType.Ok, PS4DialogContext.ResetSave);
        MainScene.Dialogs.TryShowDialog(ok);
        MainScene.Dialogs.TryShowDialog(ok);
        Game.Play("wait 2", "Pad.Down", "Pad.Cross", "wait 2");
        Assert.Equal(new[] { "no" }, answers);
        Assert.True(PlatformOverlayController.IsOverlayOn);

        Game.Play("Pad.Cross", "wait 2");
        Assert.Equal(new[] { "no", "ok" }, answers);
        Assert.False(PlatformOverlayController.IsOverlayOn);
        Assert.Equal("TitleScreen", GameHost.CurrentScreen);
        Assert.Equal("Versus", FrontEndJobTests.Selected());
    }

    /// <summary>
    /// The fade's cover stays until a fade in takes it off: over a fade out started just after the title's fade in, and
    /// after a jump to covered.
    /// </summary>
    [Fact]
    public void TheFadeStaysCoveredUntilAFadeIn()
    {
        FrontEndJobTests.Run(CustomRuntimePlatforms.Wii);
        Game.Play("wait 10", "Pad.A", "wait 30");
        TransitionEffectScreen fade = TransitionEffectScreen.Instance;
        UITexture cover = fade.GetComponent<UITexture>();

        fade.FadeOut();
        Game.Play("wait 120");
        Assert.True(cover.enabled);
        fade.FadeIn();
        Game.Play("wait 120");
        Assert.False(cover.enabled);
        fade.JumpToFadedOut();
        Game.Play("wait 120");
        Assert.True(cover.enabled);
    }

    /// <summary>Silencing fades the music and the scene ambience each from its own volume; the reset stops the fades.</summary>
    [Fact]
    public void SilencingFadesEachSourceAndTheResetStopsIt()
    {
        FrontEndJobTests.Run(CustomRuntimePlatforms.Wii);
        Game.Play("wait 10");
        AudioContainer audio = (AudioContainer)Object.FindObjectOfType(typeof(AudioContainer));
        GameOptions.SFXVolume = 0.6f;

        MusicPlayer.ReduceVolumeCompletely();
        Game.Play("wait 30");
        Assert.Equal(new[] { 0.5f, 0.3f }, new[] { audio._AmbientAudioSourceTwo.Volume, audio._AmbientAudioSourceOne.Volume }, new ToleranceComparer());

        MusicPlayer.ResetVolumes();
        Game.Play("wait 60");
        Assert.Equal(new[] { 1f, 0.6f }, new[] { audio._AmbientAudioSourceTwo.Volume, audio._AmbientAudioSourceOne.Volume });
    }

    private class ToleranceComparer : IEqualityComparer<float>
    {
        public bool Equals(float a, float b) { return Mathf.Abs(a - b) < 0.03f; }
        public int GetHashCode(float f) { return 0; }
    }
}
