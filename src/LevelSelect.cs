using UnityEngine;

public class LevelSelect : CarouselBaseScreen
{
    private bool _IsLoading = false;
    public static string CurrentLevelName { get; set; }
    public static LevelMetaInformation CurrentLevel { get; set; }

    public override void Enter()
    {
        _IsLoading = false;

        SingletonBase<MusicPlayer>.Instance.StartPlaylist(MusicPlaylistType.Menus);
        base.Enter();

        SetMenuControls(PlayerControlManager.ActivePlayerControls);
    }

    public override void Exit()
    {
        // Set background state false here
        // means we won't have false background when coming back into the stage select
        SetBackgroundState(false);

        base.Exit();
    }

    /// <summary>
    /// While a level is loading all input and carousel updates are ignored, so the selection cannot
    /// change mid-load.
    /// </summary>
    public override void UpdateState()
    {
        if (_IsLoading)
        {
            // Do no other updates if we are in the process of loading
            return;
        }

        base.UpdateState();
    }

    /// <summary>
    /// Items not allowed in the current game type do nothing at all, with no fade, sound or loading
    /// flag.
    /// </summary>
    public override void ContinueToNextScreen()
    {
        // We currently don't use optionsstate because the matchtype should only be selected
        // from the modeselect state.

        if (!DemoManager.IsItemAllowedInCurrentGameType(CurrentLevel.AllowedGameVersions)) return;

        SingletonBase<TransitionEffectScreen>.Instance.FadeOut(FadeOutComplete);

        _IsLoading = true;
        SingletonBase<SFXManager>.Instance.PlaySound("SFX_UISelectOption");

        base.ContinueToNextScreen();
    }

    /// <summary>
    /// Runs after the fade; the loading flag is cleared and the screen exits only once the level
    /// loader reports completion.
    /// </summary>
    private void FadeOutComplete()
    {
        SingletonBase<LevelLoader>.Instance.LoadLevel(CurrentLevel, (level) =>
        {
            _IsLoading = false;
            Exit();
        });
    }
}
