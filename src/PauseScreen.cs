using UnityEngine;

/// <summary>
/// In-game pause menu, entered by suspending the play screen: time stops and every pausable object
/// is paused until the menu is left. Resume goes back to the suspended screen; restart and exit ask
/// for confirmation first.
/// </summary>
public class PauseScreen : BaseMenuScreen
{
    [SerializeField]
    protected MenuItemBase resumeItem;

    [SerializeField]
    private MenuItemBase _RestartItem;

    [SerializeField]
    private MenuItemBase _ExitItem;

    [SerializeField]
    private MenuItemBase _LevelSelectItem;

    [SerializeField]
    private MenuItemBase _ModeSelectItem;

    [SerializeField]
    private MenuItemBase _PlayerSelectItem;

    /// <summary>
    /// Set once an item has started leaving the pause, so further presses are ignored.
    /// </summary>
    protected bool isLocked;

    private BaseScreen _PausedScreen;

    /// <summary>
    /// Set while a confirmation is suspended over this menu; the manager then holds this menu, not
    /// the paused screen, as the suspended state.
    /// </summary>
    private bool _IsSuspended;

    /// <summary>
    /// Exactly the objects paused on entry are unpaused on exit, even if others appeared meanwhile.
    /// </summary>
    private IPausable[] _PausedItems;

    /// <summary>
    /// Every item is optional, and unassigned items are not wired.
    /// </summary>
    public override void InitializeState()
    {
        if (resumeItem != null)
        {
            resumeItem.ItemTriggeredEvent += ResumeItem_ItemTriggeredEvent;
        }

        if (_RestartItem != null)
        {
            _RestartItem.ItemTriggeredEvent += RestartItem_ItemTriggeredEvent;
        }

        if (_ExitItem != null)
        {
            _ExitItem.ItemTriggeredEvent += ExitItem_ItemTriggeredEvent;
        }

        if (_LevelSelectItem != null)
        {
            _LevelSelectItem.ItemTriggeredEvent += LevelSelectItem_ItemTriggeredEvent;
        }

        if (_ModeSelectItem != null)
        {
            _ModeSelectItem.ItemTriggeredEvent += ModeSelectItem_ItemTriggeredEvent;
        }

        if (_PlayerSelectItem != null)
        {
            _PlayerSelectItem.ItemTriggeredEvent += PlayerSelectItem_ItemTriggeredEvent;
        }

        base.InitializeState();
    }

    /// <summary>
    /// The screen suspended just before this one is the one resumed later. Only the controller
    /// that paused, the keyboards and the gamepad (and the challenge player) steer the menu.
    /// </summary>
    public override void Enter()
    {
        isLocked = false;
        _IsSuspended = false;
        _PausedScreen = lastSuspendedScreen;

        Time.timeScale = 0f;
        SetPausedItems(true);

        base.Enter();

        SetMenuControls(PlayerControlManager.GetCurrentPausedControllers());
    }

    /// <summary>
    /// Leaving the pause by any way restores normal time and unpauses what was paused. Left from a
    /// confirmation, the paused screen is exited here, since the manager no longer knows it.
    /// </summary>
    public override void Exit()
    {
        base.Exit();

        SetPausedItems(false);
        SingletonBase<TimeController>.Instance.SetTimeScale(1f);

        if (_IsSuspended && _PausedScreen != null)
        {
            _IsSuspended = false;
            _PausedScreen.Exit();
        }
    }

    public override void Suspended()
    {
        _IsSuspended = true;
        base.Suspended();
    }

    public override void Resumed()
    {
        _IsSuspended = false;
        base.Resumed();
    }

    /// <summary>
    /// Pause pressed again resumes, like back.
    /// </summary>
    public override void UpdateState()
    {
        if (!isLocked && !PlatformOverlayController.IsOverlayOn
            && IsMenuButtonPressed(control => control.CheckPauseButton()))
        {
            ResumeGame();
            return;
        }

        base.UpdateState();
    }

    public override void ExitStatePressed()
    {
        if (!isLocked)
        {
            ResumeGame();
        }

        base.ExitStatePressed();
    }

    private void ResumeItem_ItemTriggeredEvent(MenuItemBase item)
    {
        if (isLocked)
        {
            return;
        }

        ResumeGame();
    }

    private void ResumeGame()
    {
        if (_PausedScreen == null)
        {
            return;
        }

        isLocked = true;
        SingletonBase<SFXManager>.Instance.PlaySound("SFX_UISelectOption");
        stateManager.ResumeState(_PausedScreen.GetType());
    }

    protected virtual void RestartItem_ItemTriggeredEvent(MenuItemBase item)
    {
        AskForConfirmation(ConfirmationType.Restart);
    }

    protected virtual void ExitItem_ItemTriggeredEvent(MenuItemBase item)
    {
        AskForConfirmation(ConfirmationType.Exit);
    }

    /// <summary>
    /// The confirmation is suspended over this screen, so its No resumes this menu as it was.
    /// </summary>
    private void AskForConfirmation(ConfirmationType confirmationType)
    {
        if (isLocked)
        {
            return;
        }

        PauseConfirmation.ConfirmationType = confirmationType;
        stateManager.SuspendState<PauseConfirmation>();
    }

    protected virtual void LevelSelectItem_ItemTriggeredEvent(MenuItemBase item)
    {
        LeaveMatch<LevelSelect>();
    }

    protected virtual void ModeSelectItem_ItemTriggeredEvent(MenuItemBase item)
    {
        LeaveMatch<ModeSelect>();
    }

    protected virtual void PlayerSelectItem_ItemTriggeredEvent(MenuItemBase item)
    {
        LeaveMatch<PlayerSelect>();
    }

    /// <summary>
    /// The match is torn down at once; the change exits the suspended play screen too.
    /// </summary>
    private void LeaveMatch<T>() where T : BaseState
    {
        if (isLocked)
        {
            return;
        }

        isLocked = true;
        SingletonBase<GameResetter>.Instance.ResetFullGame();
        stateManager.ChangeState<T>();
    }

    private void SetPausedItems(bool pauseState)
    {
        if (pauseState)
        {
            _PausedItems = FindE.FindObjectsOfInterface<IPausable>(this);
        }

        if (_PausedItems == null)
        {
            return;
        }

        foreach (IPausable item in _PausedItems)
        {
            // Objects destroyed while paused, such as players cleared on leaving, are skipped.
            if ((item as Object) != null)
            {
                item.OnPause(pauseState);
            }
        }

        if (!pauseState)
        {
            _PausedItems = null;
        }
    }
}
