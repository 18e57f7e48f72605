/*
 * Carousel screen for picking a challenge level. On continue it checks that DemoManager allows the
 * level, starts downloading server ghosts when online, and fades out. After the fade it waits for
 * the ghosts or a timeout, then switches to ChallengePreGameState. While _IsLoading is set, Update
 * advances the timeout timer and UpdateState stops the base carousel from taking input.
 */
using System.Collections;

using UnityEngine;

public class ChallengeLevelSelect : CarouselBaseScreen
{
    public static ChallengeLevelDifficulty LevelDifficulty { get; set; }

    private float loadTimeoutTimer;
    [SerializeField]
    private float loadTimeoutAmt = 10f;
    private bool _IsLoading = false;

    public override void Enter()
    {
        _IsLoading = false;
        _Selector.IsInOptionsSelection = false;
        base.Enter();

        MusicPlayer.Instance.StartPlaylist(MusicPlaylistType.Menus);
		SetMenuControls(PlayerControlManager.ActivePlayerControls);
    }

    void Update()
    {
        if (!_IsLoading)
            return;

        loadTimeoutTimer += Time.deltaTime;
    }

    public override void UpdateState()
    {
        if (_IsLoading)
            return;

        base.UpdateState();
    }

    public override void ContinueToNextScreen()
    {
        // A level not allowed in the current game type makes continue do nothing: no loading, no
        // fade and no base call.
        if (DemoManager.IsItemAllowedInCurrentGameType(ChallengeLevelManager.CurrentLevelInformation.allowedGameVersions) == false)
            return;

        _IsLoading = true;
        // The timer restarts at each continue, and Update advances it only while _IsLoading is
        // true.
        loadTimeoutTimer = 0;
        if (StarwhalUser.IsOnline())
            StartCoroutine(ParseGhostManager.LoadServerGhosts(ChallengeLevelManager.GetCurrentLevelSystemName()));
        TransitionEffectScreen.Instance.FadeOut(FadeOutComplete);
        base.ContinueToNextScreen();
    }

    

    private void FadeOutComplete()
    {
        StartCoroutine(DelayedSwitchState());
    }

    private IEnumerator DelayedSwitchState()
    {
        // This first yield makes the switch happen at least one frame after the fade completes,
        // even offline.
        yield return null;
        // Offline, the loop is skipped. Online, with the default loadTimeoutAmt of 10, it waits
        // until the ghosts load or about 10 seconds after continue, whichever comes first.
        while (StarwhalUser.IsOnline() && !ParseGhostManager.ghostsLoaded && loadTimeoutTimer < loadTimeoutAmt)
            yield return null;
        SetBackgroundState(false);
        _IsLoading = false;
        stateManager.ChangeState<ChallengePreGameState>();
    }

}
