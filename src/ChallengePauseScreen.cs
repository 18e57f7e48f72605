/*
 * Pause menu shown while a challenge run is suspended. Restart and Exit fade out first, and
 * isLocked stops repeated presses from starting a second fade. Enter clears isLocked. Level, mode
 * and player select change state straight away and then clear the level. ClearOutLevel removes
 * ghosts, destroys the current challenge level and clears players. After a restart fade the run
 * starts again through ChallengePreGameState, and after an exit fade the title screen is shown.
 */
using System.Collections;
using UnityEngine;

public class ChallengePauseScreen : PauseScreen
{
    [SerializeField]
    private AnimatedChangeItemState _TitleObject;

    [SerializeField]
    private GhostPlayerManager _GhostPlayerManager;

    public override void Enter()
    {
        base.Enter();
        // The lock is cleared after base.Enter so each pause starts with Restart and Exit
        // available.
        isLocked = false;
    }

    protected override void RestartItem_ItemTriggeredEvent(MenuItemBase item)
    {
        if (isLocked == true)
        {
            return;
        }

        isLocked = true;
        // FadeOut is given this object and the message name "FadeOutComplete", which matches the
        // private method below.
        TransitionEffectScreen.Instance.FadeOut(gameObject, "FadeOutComplete");
    }

    public override void Show()
    {
        base.Show();

        // Resume becomes the highlighted item each time the menu is shown.
        selectedMenuItem = resumeItem;
    }

    protected override void ExitItem_ItemTriggeredEvent(MenuItemBase item)
    {
        if (isLocked == true)
        {
            return;
        }

        isLocked = true;
        TransitionEffectScreen.Instance.FadeOut(FadeOutExit);
    }

    protected override void LevelSelectItem_ItemTriggeredEvent(MenuItemBase item)
    {
        stateManager.ChangeState<ChallengeLevelSelect>();
        // The state is changed before the level is cleared.
        ClearOutLevel();
    }

    protected override void ModeSelectItem_ItemTriggeredEvent(MenuItemBase item)
    {
        stateManager.ChangeState<ChallengeModeSelect>();
        ClearOutLevel();
    }

    protected override void PlayerSelectItem_ItemTriggeredEvent(MenuItemBase item)
    {
        stateManager.ChangeState<ChallengePlayerSelect>();
        ClearOutLevel();
    }

    private void FadeOutExit()
    {
        // The level is cleared when the fade-out ends, and the title animation and state change
        // wait until the end of the frame.
        ClearOutLevel();
        StartCoroutine(DelayTitleShow());
    }

    private IEnumerator DelayTitleShow()
    {
        yield return new WaitForEndOfFrame();

        if (_TitleObject != null)
        {
            _TitleObject.TargetState.animation.Play(_TitleObject.ClipName);
        }

        stateManager.ChangeState<TitleScreen>();
    }

    private void ClearOutLevel()
    {
        _GhostPlayerManager.RemoveGhosts();
        ChallengeLevelManager.DestroyCurrentLevel();    
        PlayerManager.ClearPlayers();
    }

    private void FadeOutComplete()
    {
        ClearOutLevel();
        stateManager.ChangeState<ChallengePreGameState>();
    }
}
