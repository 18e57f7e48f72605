using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every screen state: shown on Enter, hidden on Exit unless a transition delays it, and
/// forwards the menu controls to its ScreenStateChangers, which it updates every frame.
/// </summary>
public class BaseScreen : BaseState
{
    /// <summary>
    /// The screen whose Suspended ran last, so a screen entered by SuspendState knows whom to
    /// resume.
    /// </summary>
    protected static BaseScreen lastSuspendedScreen;

    protected IEnumerable<IPlayerControl> menuControls = PlayerControlManager.PossiblePlayerControls;

    private bool _DelayHide;
    private bool _DisableNotify;
    private bool _IsCurrentItemActive;

    public bool DelayHide
    {
        get { return _DelayHide; }
        set { _DelayHide = value; }
    }

    public bool DisableNotify
    {
        get { return _DisableNotify; }
        set { _DisableNotify = value; }
    }

    protected bool IsCurrentItemActive
    {
        get { return _IsCurrentItemActive; }
    }

    /// <summary>
    /// Screens are switched on for their setup by the manager and hidden again here, so only the
    /// entered screen shows.
    /// </summary>
    public override void InitializeState()
    {
        base.InitializeState();
        Hide();
    }

    /// <summary>
    /// Every entry starts with the possible controls as menu controls; subclasses narrow them after
    /// base.Enter.
    /// </summary>
    public override void Enter()
    {
        _IsCurrentItemActive = false;
        Show();
        SetMenuControls(PlayerControlManager.PossiblePlayerControls);
        base.Enter();
    }

    /// <summary>
    /// With DelayHide set the outgoing transition hides the screen once its animation has played.
    /// While another transition runs, hiding waits for its end, since the transition may run on a
    /// changer inside this screen and hiding would stop it.
    /// </summary>
    public override void Exit()
    {
        if (!_DelayHide)
        {
            if (stateManager != null && stateManager.IsCurrentStatePaused)
            {
                stateManager.StartCoroutine(HideAfterTransition());
            }
            else
            {
                Hide();
            }
        }

        base.Exit();
    }

    private IEnumerator HideAfterTransition()
    {
        while (stateManager.IsCurrentStatePaused)
        {
            yield return null;
        }

        // A screen entered again meanwhile stays shown.
        if (stateManager.GetCurrentStateName() != GetType().Name)
        {
            Hide();
        }
    }

    public override void Suspended()
    {
        lastSuspendedScreen = this;
        base.Suspended();
    }

    /// <summary>
    /// Press triggers (back, held back, start) of the changers under this screen are checked every
    /// frame.
    /// </summary>
    public override void UpdateState()
    {
        BroadcastMessage("OnUpdateScreen", SendMessageOptions.DontRequireReceiver);
        base.UpdateState();
    }

    public void SetMenuControls(IEnumerable<IPlayerControl> controls)
    {
        menuControls = controls;

        foreach (ScreenStateChanger changer in GetComponentsInChildren<ScreenStateChanger>(true))
        {
            changer.SetMenuControls(controls);
        }
    }

    public virtual void Show()
    {
        NGUITools.SetActive(gameObject, true);
    }

    public virtual void Hide()
    {
        NGUITools.SetActive(gameObject, false);
    }

    /// <summary>
    /// Back was pressed on this screen; screens that leave on back override this.
    /// </summary>
    public virtual void ExitStatePressed()
    {
        Debug.Log("Exit pressed on " + GetType().Name);
    }

    /// <summary>
    /// An item reports that it entered (true) or left (false) its editing mode.
    /// </summary>
    public void CurrentItemTriggered(bool isActive)
    {
        _IsCurrentItemActive = isActive;
    }

    protected bool IsMenuButtonPressed(System.Func<IPlayerControl, bool> buttonToCheck)
    {
        if (menuControls == null)
        {
            return false;
        }

        foreach (IPlayerControl control in menuControls)
        {
            if (buttonToCheck(control))
            {
                return true;
            }
        }

        return false;
    }
}
