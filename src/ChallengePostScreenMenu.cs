/*
 * Results menu shown after a challenge run. Rematch and Next Level both fade out and restart
 * through ChallengePreGameState. Next Level first advances to the next level and, when online,
 * starts downloading its server ghosts, which CRDelayedRespawnLoad then waits for. Mode, level and
 * player select restart menu music, clear the level and change state directly, while Exit fades
 * out to the title screen. Once a transition starts, isTransitioning blocks the other items, and
 * Enter clears it again.
 */
using System.Collections;

using UnityEngine;

public class ChallengePostScreenMenu : ScoreScreenMenu
{
    [SerializeField]
    private float loadTimeoutAmt = 10f;
    private float _loadTimeoutTimer;

    [SerializeField]
    private AnimatedChangeItemState _TitleObject;

    [SerializeField]
    private GhostPlayerManager _GhostPlayerManager;

    [SerializeField]
    private MenuItemBase _NextLevelItem;

    private bool _ShouldReloadGhost = false;

    public override void Enter()
    {
        _ShouldReloadGhost = false;
        _loadTimeoutTimer = 0;
        // Clearing isTransitioning here makes every item usable again each time the menu is
        // entered.
        isTransitioning = false;
        base.Enter();
    }

    public override void InitializeState()
    {
        if (_NextLevelItem != null)
        {
            // The Next Level handler is attached only when the item is assigned.
            _NextLevelItem.ItemTriggeredEvent += NextLevelItem_ItemTriggeredEvent;
        }

        base.InitializeState();
    }

    private void NextLevelItem_ItemTriggeredEvent(MenuItemBase item)
    {
        if (isTransitioning)
            return;

        ChallengeLevelManager.SetCurrentLevelToNextLevel();
        // The flag and the timer reset tell CRDelayedRespawnLoad to wait for the new level's
        // ghosts, measuring the timeout from this press.
        _ShouldReloadGhost = true;
        _loadTimeoutTimer = 0;
        if (StarwhalUser.IsOnline())
            StartCoroutine(ParseGhostManager.LoadServerGhosts(ChallengeLevelManager.GetCurrentLevelSystemName()));
        NewLevelItemTriggered();
    }

    protected override void Rematch_ItemTriggeredEvent(MenuItemBase item)
    {
        // Rematch leaves _ShouldReloadGhost false, so the restart waits only one frame and reuses
        // the current level.
        NewLevelItemTriggered();
    }

    private void NewLevelItemTriggered()
    {
        if (isTransitioning)
            return;

        TransitionEffectScreen.Instance.FadeOut(FadeOutComplete_PlayerRespawn);

        title.SetActive(false);
        // isTransitioning is set after the fade starts but in the same call, so any later press is
        // ignored.
        isTransitioning = true;


        menuContainer.SetActive(false);
    }

    private void FadeOutComplete_PlayerRespawn()
    {
        StartCoroutine(CRDelayedRespawnLoad());
    }

    /// <summary>
    /// Online with a new level, it waits for ghost data until loaded or until loadTimeoutAmt
    /// seconds after Next Level. UpdateState, not the wait itself, advances the timer.
    /// </summary>
    private IEnumerator CRDelayedRespawnLoad()
    {
        // Example with the default loadTimeoutAmt of 10: online after Next Level, the coroutine
        // waits until the ghosts load or about 10 seconds of UpdateState time have passed since
        // the press.
        if (StarwhalUser.IsOnline() && _ShouldReloadGhost)
        {
            while (!ParseGhostManager.ghostsLoaded && _loadTimeoutTimer < loadTimeoutAmt)
                yield return null;
        }
        else
        {
            yield return null;
        }

        // The level is cleared before the state change so that ChallengePreGameState starts
        // without the old level, ghosts or players.
        ClearOutLevel();
        stateManager.ChangeState<ChallengePreGameState>();
    }

    protected override void ModeSelect_ItemTriggeredEvent(MenuItemBase item)
    {
        if (isTransitioning)
            return;

        this.ReturnToScreen<ChallengeModeSelect>();
    }

    protected override void LevelSelect_ItemTriggeredEvent(MenuItemBase item)
    {
        if (isTransitioning)
            return;

        this.ReturnToScreen<ChallengeLevelSelect>();
    }

    protected override void PlayerSelectItemTriggered(MenuItemBase item)
    {
        if (isTransitioning)
            return;

        this.ReturnToScreen<ChallengePlayerSelect>();
    }

    private void ReturnToScreen<T>() where T : BaseState
    {
        MusicPlayer.Instance.StartPlaylist(MusicPlaylistType.Menus);
        ClearOutLevel();
        // The level is cleared before the state change, as in the restart path.
        stateManager.ChangeState<T>();
    }

    protected override void ExitItem_ItemTriggeredEvent(MenuItemBase item)
    {

        if (isTransitioning)
            return;

        isTransitioning = true;
        TransitionEffectScreen.Instance.FadeOut(FadeOutExit);
    }

    private void ClearOutLevel()
    {
        _GhostPlayerManager.RemoveGhosts();
        ChallengeLevelManager.DestroyCurrentLevel();
        PlayerManager.ClearPlayers();
    }

    private void FadeOutExit()
    {
        // The flag is cleared here while the coroutine's title switch waits until the end of the
        // frame, and ClearOutLevel runs in the meantime within this same frame.
        isTransitioning = false;
        StartCoroutine(DelayTitleShow());
        ClearOutLevel();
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

    public override void UpdateState()
    {
        // The timer advances on every update, not only while loading, and is reset by Enter and by
        // Next Level.
        _loadTimeoutTimer += Time.deltaTime;
        base.UpdateState();
    }
}
