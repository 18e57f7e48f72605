using System;
using UnityEngine;

/// <summary>
/// First state: registers the controls, loads the save and applies its options, then raises
/// OnBooted and moves on to the splash (the engagement screen on Xbox One). Entering it again
/// boots again.
/// </summary>
public class Bootstate : BaseScreen
{
    public static event Action OnBooted;

    public override void Enter()
    {
        base.Enter();

        PlayerControlManager.SetupPossiblePlayerControls();

        // The handler is attached once, so a reboot does not run it twice.
        UserSaving.Initialize();
        UserSaving.UnregisterOnGameSaveLoaded(GameSaveLoaded);
        UserSaving.RegisterOnGameSaveLoaded(GameSaveLoaded);
        UserSaving.Load();
    }

    /// <summary>
    /// Runs once per boot; later loads, such as a user change, do not leave the current screen.
    /// </summary>
    private void GameSaveLoaded()
    {
        UserSaving.UnregisterOnGameSaveLoaded(GameSaveLoaded);

        GameOptions.Initialize();
        ApplyOptions();

        foreach (OptionsScreen optionsScreen in stateManager.GetComponentsInChildren<OptionsScreen>(true))
        {
            optionsScreen.Initialize();
        }

        Debug.Log("Boot complete");
        if (OnBooted != null)
        {
            OnBooted();
        }

        if (PlatformController.GetCurrentPlatform() == CustomRuntimePlatforms.XBox)
        {
            stateManager.ChangeState<EngagementScreen>();
        }
        else
        {
            stateManager.ChangeState<SplashScreenController>();
        }
    }

    private static void ApplyOptions()
    {
        ResolutionChanger.SetToFullScreen(GameOptions.IsFullScreen);
        Audio.ChangeAmbientGameVolume(GameOptions.MusicVolume);
        Audio.ChangeAmbientSceneVolume(GameOptions.SFXVolume);
        Localization.language = GameOptions.Language.ToString();
    }
}
