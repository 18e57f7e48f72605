/*
 * On entry, jumps the transition overlay to faded out, then resets the world, challenge flag, time
 * step, player controls, colours, settings and costumes, shows the logo and loads background 0.
 * Only when that load calls back does it fade in, start the title playlist, stop scene ambience
 * and show the main menu container. Exit hides the logo.
 */
using UnityEngine;

public class TitleScreen : BaseMenuScreen
{
    public GameObject breakfallLogo;

    public GameObject MenuBackground;

    public GameObject MainMenuContainerObject;

    public override void InitializeState()
    {
        base.InitializeState();
    }

    public override void Enter()
    {
        // Jumping to faded out first means the resets and background load below run while the
        // screen is faded out.
        SingletonBase<TransitionEffectScreen>.Instance.JumpToFadedOut();

        base.Enter();
        LoadTitleScreen();
        AchievementsController.StoreStats();
        ResetLightBars();
        WiiUCameraManager.SwitchGamepadSource(WiiUCameraTarget.TV);
    }

    private void ResetLightBars()
    {
    }

    private void LoadTitleScreen()
    {
        // Kept hidden until the background load callback turns it back on.
        MainMenuContainerObject.SetActive(false);

        SingletonBase<WorldManager>.Instance.Reset();

        SingletonBase<PlayerOptions>.Instance.IsInChallengeMode = false;

        SingletonBase<TimeController>.Instance.SetTimeStep();

        PlayerControlManager.ClearPlayerControls();
        PlayerColorContainer.ReleaseAllColors();

        PlayerSettingsContainer.ResetAllSettings();

        PlayerSettingsContainer.ResetAllPlayerCostumes();

        NGUITools.SetActive(breakfallLogo, true);
        MenuBackground.SetActive(false);
        SingletonBase<BackgroundManager>.Instance.TurnOffPreviousLevelBackground();
        SingletonBase<BackgroundManager>.Instance.LoadBackground(0, () =>
        {
            // The fade-in reports back by calling the FadeInComplete method by name on this
            // object.
            SingletonBase<TransitionEffectScreen>.Instance.FadeIn(gameObject, "FadeInComplete");
            SingletonBase<MusicPlayer>.Instance.StartPlaylist(MusicPlaylistType.TitleScreen);
            SingletonBase<MusicPlayer>.Instance.StopSceneAmbience();
            MainMenuContainerObject.SetActive(true);
        });
    }

    public override void Exit()
    {
        NGUITools.SetActive(breakfallLogo, false);
        base.Exit();
    }

    public override void UpdateState()
    {
        base.UpdateState();
        

    }
}
