// The rules the front-end jobs rest on: the save format and its backends, the options' defaults, menu
// linking, the state manager, team colours.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FrontEndRulesTests
{
    /// <summary>The platform chosen as the scene's PlatformController gives it, and the saving icon set.</summary>
    private static void UsePlatform(CustomRuntimePlatforms platform)
    {
        EngineHost.Reset();
        EngineHost.BuildScene(() =>
        {
            MainScene.Set(new GameObject("_Managers").AddComponent<PlatformController>(), "_DebugPlatform", platform);
            UserSaving.SavingIcon = new GameObject("SavingIcon");
        });
    }

    private static SaveData Boot()
    {
        UserSaving.Initialize();
        UserSaving.Load();
        return UserSaving.GameSaveData;
    }

    [Fact]
    public void FirstLoadWritesTheDefaultsAndTheOptionsTakeThem()
    {
        UsePlatform(CustomRuntimePlatforms.Wii);

        SaveData save = Boot();
        GameOptions.Initialize();

        Assert.True(System.IO.File.Exists(Application.persistentDataPath + "/starwhal.bin"));
        Assert.False(UserSaving.SavingIcon.activeSelf);
        Assert.Equal(new object[] { true, true, true, true, true, false, GUILayoutType.Bottom, 1f, 1f, 0.3f },
            new object[] { GameOptions.AllowPause, GameOptions.AllowSlowMo, GameOptions.AllowCameraShake,
                GameOptions.AllowScreenEffects, GameOptions.IsFullScreen, GameOptions.EnableXInput,
                GameOptions.InGameGUILayout, GameOptions.MusicVolume, GameOptions.SFXVolume, GameOptions.GhostAlpha });
        Assert.Empty(save.Ghosts);
        Assert.Empty(save.HighScores);
    }

    /// <summary>Every section of the file comes back, the language and the level versions included.</summary>
    [Fact]
    public void SaveFileRoundTripsEverySection()
    {
        UsePlatform(CustomRuntimePlatforms.Wii);
        SaveData save = Boot();
        save.AllowPause = false;
        save.AllowCameraShake = false;
        save.EnableXInput = true;
        save.InGameGUILayout = 1;
        save.MusicVolume = 0.4f;
        save.SFXVolume = 0.7f;
        save.Language = InterfaceLanguage.German;
        save.GhostAlpha = 0.5f;
        save.Ghosts.Add(new GhostData(7, new byte[] { 1, 2, 3 }, GhostType.Me));
        save.HighScores[9] = 31250;
        save.HighScores[7] = 12345;
        save.LevelVersions[9] = 2;
        save.LevelVersions[7] = 5;
        save.Stats[(int)StatName.HeartHit] = 42;
        UserSaving.Save();

        SaveData loaded = Boot();

        Assert.NotSame(save, loaded);
        Assert.Equal(new object[] { false, true, false, true, true, true, true, 1, 0.4f, 0.7f, InterfaceLanguage.German, 0.5f },
            new object[] { loaded.AllowPause, loaded.AllowSlowmo, loaded.AllowCameraShake, loaded.AllowScreenEffects,
                loaded.AllowGhosts, loaded.IsFullScreen, loaded.EnableXInput, loaded.InGameGUILayout, loaded.MusicVolume,
                loaded.SFXVolume, loaded.Language, loaded.GhostAlpha });
        Assert.Equal(new byte[] { 1, 2, 3 }, Assert.Single(loaded.Ghosts).ghostData);
        Assert.Equal(save.HighScores, loaded.HighScores);
        Assert.Equal(save.LevelVersions, loaded.LevelVersions);
        Assert.Equal(save.Stats, loaded.Stats);
        Assert.Equal(12.345f, ChallengeScoreController.Instance.GetLevelScore(7));
    }

    /// <summary>The PlayerPrefs backend keeps the version a best time was set on, not the level's current one.</summary>
    [Fact]
    public void PlayerPrefsSaveKeepsTheSavedLevelVersion()
    {
        UsePlatform(CustomRuntimePlatforms.PS3);
        EngineHost.BuildScene(() => new GameObject("Levels").AddComponent<ChallengeLevelManager>());
        ChallengeLevelStoredData level = new List<ChallengeLevelStoredData>(ChallengeLevelManager.GetAllLevels())[0];
        SaveData save = Boot();
        save.HighScores[level.id] = 20000;
        save.LevelVersions[level.id] = level.version + 1;
        save.Language = InterfaceLanguage.Italian;
        UserSaving.Save();

        SaveData loaded = Boot();

        Assert.Equal(20000, loaded.HighScores[level.id]);
        Assert.Equal(level.version + 1, loaded.LevelVersions[level.id]);
        Assert.Equal(InterfaceLanguage.Italian, loaded.Language);
    }

    /// <summary>Items link top to bottom by height, wrapping at the ends unless wrapping is off; a Windows-only item is dropped elsewhere.</summary>
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void MenuItemsLinkByHeightAndWrap(bool wrap)
    {
        UsePlatform(CustomRuntimePlatforms.Wii);
        EngineHost.Platform = RuntimePlatform.WiiU;
        MenuItemBase top = null, middle = null, bottom = null;
        EngineHost.BuildScene(() =>
        {
            GameObject menu = new GameObject("Menu");
            MainScene.Set(menu.AddComponent<MenuItemLinker>(), "_AllowCircularLink", wrap);
            bottom = MainScene.Item(menu, "Bottom", -2);
            top = MainScene.Item(menu, "Top", 5);
            MainScene.Item(menu, "WindowsOnly", 0).gameObject.AddComponent<WindowsOnlyItem>();
            middle = MainScene.Item(menu, "Middle", 1);
        });

        MenuItemChanger first = top.GetComponent<MenuItemChanger>(), last = bottom.GetComponent<MenuItemChanger>();
        Assert.Same(middle, first.OnDownItem);
        Assert.Same(bottom, middle.GetComponent<MenuItemChanger>().OnDownItem);
        Assert.Same(wrap ? top : null, last.OnDownItem);
        Assert.Same(wrap ? bottom : null, first.OnUpItem);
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
    /// to No and A answers it; an Ok asked for meanwhile waits its turn; no press reaches the menu under them.
    /// </summary>
    [Fact]
    public void DialogsAnswerByControlsOneAtATime()
    {
        FrontEndJobTests.Run(CustomRuntimePlatforms.PS4);
        FrontEndJobTests.Play("wait 10", "Pad.Cross", "wait 60");
        List<string> answers = new List<string>();
        MainScene.Dialogs.AddEventMappings(new List<DialogContextMapping>
        {
            new DialogContextMapping(PS4DialogContext.ResetSaveWarning, DialogEventType.Yes, () => answers.Add("yes")),
            new DialogContextMapping(PS4DialogContext.ResetSaveWarning, DialogEventType.No, () => answers.Add("no")),
            new DialogContextMapping(PS4DialogContext.ResetSave, DialogEventType.Ok, () => answers.Add("ok"))
        });

        MainScene.Dialogs.TryShowDialog(new ModalDialogInfo(ModalDialogType.YesNo, PS4DialogContext.ResetSaveWarning));
        MainScene.Dialogs.TryShowDialog(new ModalDialogInfo(ModalDialogType.Ok, PS4DialogContext.ResetSave));
        FrontEndJobTests.Play("wait 2", "Pad.Down", "Pad.Cross", "wait 2");
        Assert.Equal(new[] { "no" }, answers);
        Assert.True(PlatformOverlayController.IsOverlayOn);

        FrontEndJobTests.Play("Pad.Cross", "wait 2");
        Assert.Equal(new[] { "no", "ok" }, answers);
        Assert.False(PlatformOverlayController.IsOverlayOn);
        Assert.Equal("TitleScreen", GameHost.CurrentScreen);
        Assert.Equal("Versus", FrontEndJobTests.Selected());
    }

    /// <summary>Silencing fades the music and the scene ambience each from its own volume; the reset stops the fades.</summary>
    [Fact]
    public void SilencingFadesEachSourceAndTheResetStopsIt()
    {
        FrontEndJobTests.Run(CustomRuntimePlatforms.Wii);
        FrontEndJobTests.Play("wait 10");
        AudioContainer audio = (AudioContainer)Object.FindObjectOfType(typeof(AudioContainer));
        GameOptions.SFXVolume = 0.6f;

        MusicPlayer.ReduceVolumeCompletely();
        FrontEndJobTests.Play("wait 30");
        Assert.Equal(new[] { 0.5f, 0.3f }, new[] { audio._AmbientAudioSourceTwo.Volume, audio._AmbientAudioSourceOne.Volume }, new ToleranceComparer());

        MusicPlayer.ResetVolumes();
        FrontEndJobTests.Play("wait 60");
        Assert.Equal(new[] { 1f, 0.6f }, new[] { audio._AmbientAudioSourceTwo.Volume, audio._AmbientAudioSourceOne.Volume });
    }

    private class ToleranceComparer : IEqualityComparer<float>
    {
        public bool Equals(float a, float b) { return Mathf.Abs(a - b) < 0.03f; }
        public int GetHashCode(float f) { return 0; }
    }
}
