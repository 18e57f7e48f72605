/*
 * Runs the player-select screen, which has a fixed list of ready-up slots. Each frame it lets
 * unused controllers claim the first free slot, lets a button add or remove AI slots, and moves to
 * level select when the start rules hold. On entry it clears AI and gamepad controls, then shows
 * each slot with or without its previous controller. In HeartDrop and BombAttack modes the Wii U
 * gamepad cannot join as a player and must instead ready up through its own widget before the
 * match can start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;

public class PlayerSelect : BasePlayerSelect
{
    [SerializeField]
    private AllPlayersReadyObject _ReadyWidget;
    [SerializeField]
    private GameObject _Camera3D;

    [SerializeField]
    private GameObject _ScreenBackground;

    [SerializeField]
    private WiiUReadyUp _WiiUReadyUp;

    /// <summary>
    /// Slot order matters: the index passed to SetPlayerControl is the slot's position in this
    /// list.
    /// </summary>
    [SerializeField]
    private List<PlayerReadyUp> _SelectItems = new List<PlayerReadyUp>();

    /// <summary>
    /// Raised at the start of every Enter, before any slot is shown.
    /// </summary>
    public static event Action PlayerSelectEntered;

    public ReadOnlyCollection<PlayerReadyUp> SelectItems
    {
        get
        {
            return _SelectItems.AsReadOnly();
        }
    }

    public override void InitializeState()
    {
        // The ready widget is refreshed whenever the gamepad's ready state changes.
        _WiiUReadyUp.ReadyChanged += new Action(ControllerConnectedChanged);
        base.InitializeState();
    }

    public override void Enter()
    {
        if (PlayerSelect.PlayerSelectEntered != null)
        {
            PlayerSelect.PlayerSelectEntered.Invoke();
        }
        base.Enter();
        WiiUCameraManager.CheckMode();
        SingletonBase<MusicPlayer>.Instance.StartPlaylist(MusicPlaylistType.Menus);
        // AI and gamepad controls are cleared before slots are shown, so a slot that held one
        // shows as empty.
        PlayerControlManager.RemoveAllAIControls();
        PlayerControlManager.RemoveWiiUGamepadFromActiveControls();
        DisableNotify = true;

        // With no slots, the method returns before the background, camera, AI and gamepad steps.
        if (_SelectItems == null || _SelectItems.Count <= 0)
        {
            return;
        }

        foreach (PlayerReadyUp item in _SelectItems)
        {
            item.SetPlayerSelect(this);

            bool hasControl = false;

            // A slot keeps its controller only if that control is still active after the removals
            // above.
            if (item.PlayerControl != null && item.HasControlSet)
            {
                hasControl = PlayerControlManager.ActivePlayerControls.Contains(item.PlayerControl);
            }

            item.Show(hasControl);
        }

        ControllerConnectedChanged();
        SetBackgroundState(true);
        PlayerControlManager.DeviceHasBeenDetached = false;
        SetCameraState(true);
        TryAddAIPlayers();
        TryShowWiiUReadyUp();
    }

    private void TryRemoveGamepadFromControls()
    {
        if (!MatchTypeController.IsCurrentMatchType(MatchType.HeartDrop)
            && MatchTypeController.IsCurrentMatchType(MatchType.BombAttack))
        {
        }
    }

    private void TryShowWiiUReadyUp()
    {
        if (MatchTypeController.IsCurrentMatchType(MatchType.HeartDrop)
            || MatchTypeController.IsCurrentMatchType(MatchType.BombAttack))
        {
            _WiiUReadyUp.Show();
        }
        else
        {
            _WiiUReadyUp.Hide();
        }
    }

    private void SetBackgroundState(bool isEnabled)
    {
        if (_ScreenBackground == null)
        {
            return;
        }

        _ScreenBackground.SetActive(isEnabled);
    }

    /// <summary>
    /// Nothing updates while a platform overlay is open. Joins are handled before AI changes and
    /// the start check, and slot updates come last.
    /// </summary>
    public override void UpdateState()
    {
        if (PlatformOverlayController.IsOverlayOn)
        {
            return;
        }

        CheckForPlayerAdd();
        CheckForAI();
        CheckForStart();
        UpdateItems();
        base.UpdateState();
    }

    /// <summary>
    /// Shows the all-ready widget only while CanStart holds; it is called after every slot change.
    /// </summary>
    public override void ControllerConnectedChanged()
    {
        if (CanStart())
        {
            if (_ReadyWidget != null)
            {
                _ReadyWidget.Show();
            }
        }
        else
        {
            if (_ReadyWidget != null)
            {
                _ReadyWidget.Hide();
            }
        }
    }

    private void UpdateItems()
    {
        if (_SelectItems == null)
        {
            return;
        }

        foreach (PlayerReadyUp item in _SelectItems)
        {
            item.UpdateItem();
        }
    }

    private void CheckForStart()
    {
        if (!CanStart())
        {
            return;
        }

        if (PlayerControlManager.CheckButtonPress(
                   playerControl => playerControl.CheckPlayerScreenStart()))
        {
            SingletonBase<SFXManager>.Instance.PlaySound("SFX_UI_Screenswap", 1f, false);
            stateManager.ChangeState<LevelSelect>();
        }
    }

    /// <summary>
    /// Needs more than one player, a valid team split in team mode, at least one human, every slot
    /// with a control ready, and the gamepad ready where the mode requires it. Slots without a
    /// control do not block the start.
    /// </summary>
    protected override bool CanStart()
    {
        return PlayerControlManager.PlayerCount > 1
            && (!PlayerSettingsContainer.IsInTeamMode || PlayerSettingsContainer.HasProperTeamCount(_SelectItems))
            && PlayerSettingsContainer.HasHumanPlayer()
            && _SelectItems.Where(item => item.HasControlSet).All(item => item.IsReady)
            && IsWiiUGamePadReady();
    }

    private bool IsWiiUGamePadReady()
    {
        if (MatchTypeController.IsCurrentMatchType(MatchType.HeartDrop)
            || MatchTypeController.IsCurrentMatchType(MatchType.BombAttack))
        {
            return _WiiUReadyUp.IsReady;
        }

        return true;
    }

    /// <summary>
    /// Each control that pressed add and is not already active takes the lowest free slot, and the
    /// loop stops there.
    /// </summary>
    private void CheckForPlayerAdd()
    {
        foreach (var playerControl in PlayerControlManager.PossiblePlayerControls
                .Where(playerControl => playerControl.CheckPlayerScreenAdd())
                .Where(playerControl => !DoesControlAlreadyExist(playerControl)))
        {
            for (int i = 0; i < _SelectItems.Count; ++i)
            {
                if (_SelectItems[i].HasControlSet
                    || !CanUseWiiUGamepad(playerControl))
                {
                    continue;
                }

                SingletonBase<CameraController>.Instance.ShakeUI();
                _SelectItems[i].SetPlayerControl(playerControl, i);

                ControllerConnectedChanged();
                break;
            }
        }
    }

    private bool CanUseWiiUGamepad(IPlayerControl playerControl)
    {
        if (MatchTypeController.IsCurrentMatchType(MatchType.HeartDrop)
            || MatchTypeController.IsCurrentMatchType(MatchType.BombAttack))
        {
            return playerControl.ControllerType != AssignedControlType.WiiGamePad;
        }

        return true;
    }

    /// <summary>
    /// Compares the same instance against the active controls.
    /// </summary>
    private static bool DoesControlAlreadyExist(IPlayerControl playerControl)
    {
        return PlayerControlManager.ActivePlayerControls.Any(activePlayerControl => activePlayerControl == playerControl);
    }

    /// <summary>
    /// At most one AI is added and one removed per frame. An add fills the lowest empty slot, and a
    /// remove clears the highest slot that holds a control and reports IsAiScreen. For example,
    /// with a human in slot 0 and AIs in slots 1 and 2, a remove clears slot 2.
    /// </summary>
    private void CheckForAI()
    {
        for (int i = 0; i < _SelectItems.Count; i++)
        {
            if (_SelectItems[i].HasControlSet)
            {
                continue;
            }

            if (PlayerControlManager.CheckButtonPress(
                    playerControl => playerControl.CheckAIAdd()))
            {
                SingletonBase<SFXManager>.Instance.PlaySound("SFX_UI_AddAI", 1f, false);
                _SelectItems[i].SetPlayerControl(new AIControl(), i);

                ControllerConnectedChanged();
                break;
            }
        }

        for (int i = _SelectItems.Count - 1; i >= 0; i--)
        {
            if (!_SelectItems[i].HasControlSet
                || !_SelectItems[i].IsAiScreen())
            {
                continue;
            }

            if (PlayerControlManager.CheckButtonPress(
                    playerControl => playerControl.CheckAIRemove()))
            {
                _SelectItems[i].RemovePlayerControl();
                ControllerConnectedChanged();
                break;
            }
        }
    }

    public override void Exit()
    {
        SetCameraState(false);
        base.Exit();
    }

    private void SetCameraState(bool isEnabled)
    {
        if (_Camera3D == null)
        {
            return;
        }

        _Camera3D.SetActive(isEnabled);
    }

    /// <summary>
    /// AI players are added automatically only in the kiosk version.
    /// </summary>
    private void TryAddAIPlayers()
    {
        if (DemoManager.GameVersionType != VersionType.Kiosk)
        {
            return;
        }

        StartCoroutine(DelayAIAdd());
    }

    /// <summary>
    /// After a short wait, fills up to two empty slots with AI, starting at slot 1 so the first
    /// slot stays free. For example, with four slots and a human in slot 1, slots 2 and 3 get AIs.
    /// </summary>
    private IEnumerator DelayAIAdd()
    {
        yield return new WaitForSeconds(.15f);

        int addedAIs = 0;
        for (int i = 1; i < _SelectItems.Count; i++)
        {
            if (_SelectItems[i].HasControlSet || addedAIs >= 2)
            {
                continue;
            }

            SingletonBase<SFXManager>.Instance.PlaySound("SFX_UI_AddAI", 1f, false);
            _SelectItems[i].SetPlayerControl(new AIControl(), i);
            ControllerConnectedChanged();
            addedAIs++;
        }
    }

    /// <summary>
    /// The query is lazy, so it reads each slot's settings when it is enumerated, not when it is
    /// called.
    /// </summary>
    public IEnumerable<PlayerColors> GetCurrentPlayerColors()
    {
        return _SelectItems.Select(readyup => readyup.Settings._Color);
    }

    public IEnumerable<TeamColor> GetCurrentTeamColors()
    {
        return _SelectItems.Select(readyup => readyup.Settings._Team);
    }
}
