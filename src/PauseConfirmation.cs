/*
 * Confirms quitting or restarting from the pause menu. Enter sets the question text from the
 * static ConfirmationType and clears the lock. Yes either switches to PostGameState or fades out
 * and restarts the level, then locks so that later Yes or No presses are ignored. No resumes the
 * PauseScreen.
 */
using UnityEngine;

public class PauseConfirmation : BaseMenuScreen
{
    [SerializeField]
    private GameTimer gameTimer;

    [SerializeField]
    private MenuItemBase _YesItem;

    [SerializeField]
    private MenuItemBase _NoItem;

    [SerializeField]
    private UILabel _ConfirmationLabel;

    public static ConfirmationType ConfirmationType { get; set; }

    bool lockedIn = false;

    public override void InitializeState()
    {
        // Each button is optional, and a missing one simply gets no handler.
        if (_YesItem != null)
        {
            _YesItem.ItemTriggeredEvent += new MenuItemEvent(YesButtonPresesed);
        }

        if (_NoItem != null)
        {
            _NoItem.ItemTriggeredEvent += new MenuItemEvent(NoButtonPresed);
        }

        DelayHide = false;

        base.InitializeState();
    }

    public override void Enter()
    {
        lockedIn = false;

        // ConfirmationType values other than Exit and Restart leave the previous label text in
        // place.
        switch (ConfirmationType)
        {
            case ConfirmationType.Exit:
                _ConfirmationLabel.text = Localization.Get("Menu_AreYouSureQuit");
                break;
            case ConfirmationType.Restart:
                _ConfirmationLabel.text = Localization.Get("Menu_AreYouSureRestart");
                break;
        }

        base.Enter();
    }

    protected virtual void FadeOutComplete()
    {
        // Runs after the fade: the world and round wins are reset, the next level starts with this
        // screen's timer, and the current match is reset.
        SingletonBase<WorldManager>.Instance.Reset();
        RoundWinController.Reset();
        SingletonBase<LevelLoader>.Instance.StartNextLevel(this.gameTimer);
        MatchTypeController.ResetCurrentmatch();
    }

    protected virtual void YesButtonPresesed(MenuItemBase item)
    {
        if (!lockedIn)
        {
            // Time scale is set back to 1 before either path, so the state change or fade runs at
            // normal speed.
            SingletonBase<TimeController>.Instance.SetTimeScale(1f);
            switch (ConfirmationType)
            {
                case ConfirmationType.Exit:
                    stateManager.ChangeState<PostGameState>();
                    break;
                case ConfirmationType.Restart:
                    SingletonBase<TransitionEffectScreen>.Instance.FadeOut(FadeOutComplete);
                    break;
            }
            // Set once either choice has started, so a second press during the fade cannot start
            // another transition.
            lockedIn = true;
            SingletonBase<SFXManager>.Instance.PlaySound("SFX_UISelectOption");
        }
    }

    /// <summary>
    /// No resumes the pause screen, unless a Yes has already locked in.
    /// </summary>
    protected virtual void NoButtonPresed(MenuItemBase item)
    {
        if (lockedIn) return;
        SingletonBase<SFXManager>.Instance.PlaySound("SFX_UISelectOption");
        stateManager.ResumeState<PauseScreen>();
    }
}
