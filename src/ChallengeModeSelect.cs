/*
 * Entry screen for challenge mode. It turns off team mode, starts menu music, shows the background
 * and hands the active controls to the carousel. When online, it also starts the level-save and
 * game-version checks as coroutines. Continue goes to ChallengeLevelSelect.
 */
using System.Collections;
using UnityEngine;

public class ChallengeModeSelect : CarouselBaseScreen
{
    public override void Enter()
    {
        PlayerSettingsContainer.IsInTeamMode = false;

        MusicPlayer.Instance.StartPlaylist(MusicPlaylistType.Menus);

        SetBackgroundState(true);

        _Selector.IsInOptionsSelection = false;
        base.Enter();
        SetMenuControls(PlayerControlManager.ActivePlayerControls);
       
        if (StarwhalUser.IsOnline())
        {
            StartCoroutine(UpdateLevelVersions());
            StartCoroutine(ParseVersionManager.CheckGameVersions());
        }
    }

    private IEnumerator UpdateLevelVersions()
    {
        // The save-version check runs after waiting for one physics step instead of inside Enter.
        yield return new WaitForFixedUpdate();
        ChallengeScoreController.Instance.CheckSaveVersions();
    }

    public override void ContinueToNextScreen()
    {
        stateManager.ChangeState<ChallengeLevelSelect>();
        base.ContinueToNextScreen();
    }

    public override void UpdateState()
    {
        base.UpdateState();
    }
}
