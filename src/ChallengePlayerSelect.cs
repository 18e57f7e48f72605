using UnityEngine;

/// <summary>
/// Challenge lobby: one slot, taken by the first controller that joins; once it is ready a start
/// press moves on to the challenge mode select.
/// </summary>
public class ChallengePlayerSelect : BasePlayerSelect
{
    [SerializeField]
    private PlayerReadyUp _ReadyUp;

    /// <summary>
    /// Challenge play is single-player without teams; AI controls from versus are dropped and a
    /// player who is still joined keeps the slot.
    /// </summary>
    public override void Enter()
    {
        base.Enter();

        SingletonBase<PlayerOptions>.Instance.IsInChallengeMode = true;
        PlayerSettingsContainer.IsInTeamMode = false;
        PlayerControlManager.RemoveAllAIControls();
        PlayerControlManager.RemoveWiiUGamepadFromActiveControls();
        DisableNotify = true;

        _ReadyUp.SetPlayerSelect(this);

        bool hasControl = _ReadyUp.HasControlSet
            && PlayerControlManager.ActivePlayerControls.Count == 1
            && PlayerControlManager.ActivePlayerControls.Contains(_ReadyUp.PlayerControl);
        if (!hasControl)
        {
            PlayerControlManager.ClearPlayerControls();
        }

        _ReadyUp.Show(hasControl);
        ControllerConnectedChanged();
    }

    public override void UpdateState()
    {
        if (PlatformOverlayController.IsOverlayOn)
        {
            return;
        }

        CheckForPlayerAdd();
        CheckForStart();
        _ReadyUp.UpdateItem();
        base.UpdateState();
    }

    private void CheckForPlayerAdd()
    {
        if (_ReadyUp.HasControlSet)
        {
            return;
        }

        foreach (IPlayerControl playerControl in PlayerControlManager.PossiblePlayerControls)
        {
            if (playerControl.CheckPlayerScreenAdd())
            {
                SingletonBase<CameraController>.Instance.ShakeUI();
                _ReadyUp.SetPlayerControl(playerControl, 0);
                ControllerConnectedChanged();
                break;
            }
        }
    }

    private void CheckForStart()
    {
        if (!CanStart())
        {
            return;
        }

        if (PlayerControlManager.CheckButtonPress(playerControl => playerControl.CheckPlayerScreenStart()))
        {
            SingletonBase<SFXManager>.Instance.PlaySound("SFX_UI_Screenswap", 1f, false);
            stateManager.ChangeState<ChallengeModeSelect>();
        }
    }

    protected override bool CanStart()
    {
        return base.CanStart() && _ReadyUp.HasControlSet && _ReadyUp.IsReady;
    }
}
