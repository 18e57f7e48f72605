using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One lobby slot; its stages are the BaseReadyUpState components below it, stepped through by
/// the slot's own control.
/// </summary>
public class PlayerReadyUp : BaseStateManager
{
    private IPlayerControl _PlayerControl;
    private int _PlayerIndex;
    private BasePlayerSelect _PlayerSelect;
    private MenuItemBase _CurrentSelectedItem;
    private KeyCode _PushedKey;
    private int _PushedFrame;

    public PlayerSettings Settings
    {
        get { return PlayerSettingsContainer.GetPlayerSettings(_PlayerIndex); }
    }

    public IPlayerControl PlayerControl
    {
        get { return _PlayerControl; }
    }

    public bool HasControlSet
    {
        get { return _PlayerControl != null; }
    }

    /// <summary>
    /// Ready once in the ready stage, or at once for an AI.
    /// </summary>
    public bool IsReady
    {
        get { return HasControlSet && (currentState is PlayerReadyState || currentState is AIReadyState); }
    }

    public int PlayerIndex
    {
        get { return _PlayerIndex; }
    }

    /// <summary>
    /// Only one item of the slot is highlighted; changer items report the item they move to.
    /// </summary>
    public MenuItemBase CurrentSelectedItem
    {
        get { return _CurrentSelectedItem; }
        set
        {
            if (_CurrentSelectedItem != null && _CurrentSelectedItem != value)
            {
                _CurrentSelectedItem.Unhighlight();
            }

            _CurrentSelectedItem = value;

            if (_CurrentSelectedItem == null)
            {
                return;
            }

            if (!_CurrentSelectedItem.Highlighted)
            {
                _CurrentSelectedItem.Highlight();
            }

            MenuItemChanger itemChanger = _CurrentSelectedItem.GetComponent<MenuItemChanger>();
            if (itemChanger != null)
            {
                itemChanger.SetOnItemChangedAction(ItemChanged);
            }
        }
    }

    /// <summary>
    /// The stages are registered here, when the lobby is first switched on, so they exist before
    /// the lobby shows the slot. They start hidden: each stage shows its own objects when entered.
    /// </summary>
    private void Awake()
    {
        stateCollection = new Dictionary<string, BaseState>();

        foreach (BaseReadyUpState state in GetComponentsInChildren<BaseReadyUpState>(true))
        {
            stateCollection.Add(state.GetType().Name, state);
            state.InitializeState();
            state.SetStateManager(this);
            state.SetParentItem(this);
            state.Hide();
        }
    }

    /// <summary>
    /// The slot index is the slot's place in the versus lobby; the challenge lobby's one slot is 0.
    /// </summary>
    public void SetPlayerSelect(BasePlayerSelect playerSelect)
    {
        _PlayerSelect = playerSelect;

        PlayerSelect versusSelect = playerSelect as PlayerSelect;
        _PlayerIndex = versusSelect != null ? versusSelect.SelectItems.IndexOf(this) : 0;
    }

    /// <summary>
    /// The control joins the active controls on this slot's index; a human's settings items then
    /// claim their first choices.
    /// </summary>
    public void SetPlayerControl(IPlayerControl control, int index)
    {
        _PlayerControl = control;
        _PlayerIndex = index;

        PlayerControlManager.AddNewPlayerControl(control, index);

        if (IsAiScreen())
        {
            Settings._PlayerType = PlayerType.Computer;
            ChangeState<AIReadyState>();
            return;
        }

        Settings._PlayerType = PlayerType.Human;
        foreach (PlayerSettingsItem item in GetComponentsInChildren<PlayerSettingsItem>(true))
        {
            item.OnPlayerAdd();
        }

        ChangeState<PlayerJoinedState>();
    }

    /// <summary>
    /// Frees the slot: the control leaves the active controls, the colour and team go back to the
    /// pools, and the slot's settings return to an unjoined human's.
    /// </summary>
    public void RemovePlayerControl()
    {
        if (_PlayerControl != null)
        {
            PlayerControlManager.RemovePlayerControl(_PlayerControl);

            foreach (PlayerSettingsItem item in GetComponentsInChildren<PlayerSettingsItem>(true))
            {
                item.OnPlayerRemove();
                item.RemoveSettings();
                item.Reset(false);
            }
        }

        PlayerSettingsContainer.SetPlayerColor(_PlayerIndex, new PlayerColors());
        PlayerSettingsContainer.SetTeam(_PlayerIndex, TeamColor.None);
        Settings._PlayerType = PlayerType.Human;

        _PlayerControl = null;
        CurrentSelectedItem = null;
        ChangeState<UnjoinedState>();

        if (_PlayerSelect != null)
        {
            _PlayerSelect.ControllerConnectedChanged();
        }
    }

    /// <summary>
    /// On entering the lobby: a slot whose control is still active starts joined again (an AI
    /// ready); any other slot is emptied.
    /// </summary>
    public void Show(bool hasControl)
    {
        if (!hasControl)
        {
            RemovePlayerControl();
            return;
        }

        if (IsAiScreen())
        {
            ChangeState<AIReadyState>();
        }
        else
        {
            ChangeState<PlayerJoinedState>();
        }
    }

    public bool IsAiScreen()
    {
        return _PlayerControl != null && _PlayerControl.ControllerType == AssignedControlType.AI;
    }

    /// <summary>
    /// Reads the slot's own control once per frame, called by the lobby. AI slots take no input.
    /// </summary>
    public void UpdateItem()
    {
        if (_PlayerControl == null || currentState == null || IsAiScreen())
        {
            return;
        }

        if (currentState is PlayerShowControlState)
        {
            if (_PlayerControl.CheckBackButton() || _PlayerControl.CheckContinueButton() || _PlayerControl.CheckPlayerScreenControls())
            {
                ResumeState(previousState.GetType());
            }
            return;
        }

        if (currentState is PlayerReadyState)
        {
            if (_PlayerControl.CheckBackButton())
            {
                SingletonBase<SFXManager>.Instance.PlaySound("SFX_UI_Screenswap", 1f, false);
                ChangeState<PlayerCostumeState>();
            }
            return;
        }

        if (currentState is PlayerJoinedState || currentState is PlayerCostumeState)
        {
            UpdateMenuSelection();

            if (_PlayerControl.CheckPlayerScreenControls())
            {
                previousState = currentState;
                SuspendState<PlayerShowControlState>();
            }
            else if (_PlayerControl.CheckContinueButton())
            {
                SingletonBase<SFXManager>.Instance.PlaySound("SFX_UISelectOption", 1f, false);
                if (currentState is PlayerJoinedState)
                {
                    ChangeState<PlayerCostumeState>();
                }
                else
                {
                    ChangeState<PlayerReadyState>();
                }
            }
            else if (currentState is PlayerJoinedState && _PlayerControl.CheckPlayerScreenRemove())
            {
                RemovePlayerControl();
            }
            else if (currentState is PlayerCostumeState && _PlayerControl.CheckBackButton())
            {
                ChangeState<PlayerJoinedState>();
            }
        }
    }

    /// <summary>
    /// Menu steps of the slot's control go to the slot's selected item as arrow keys, once a push:
    /// a push held over several frames steps once.
    /// </summary>
    private void UpdateMenuSelection()
    {
        if (_CurrentSelectedItem == null)
        {
            return;
        }

        float amount = 0.0f;
        if (_PlayerControl.CheckMenuVerticalAxis(out amount) && Mathf.Abs(amount) > 0.75f)
        {
            NotifyOnce(amount > 0 ? KeyCode.UpArrow : KeyCode.DownArrow);
        }

        if (_PlayerControl.CheckMenuHorizontalAxis(out amount) && Mathf.Abs(amount) > 0.75f)
        {
            NotifyOnce(amount > 0 ? KeyCode.RightArrow : KeyCode.LeftArrow);
        }
    }

    private void NotifyOnce(KeyCode key)
    {
        if (key != _PushedKey || _PushedFrame != Time.frameCount - 1)
        {
            Notify(key);
        }
        _PushedKey = key;
        _PushedFrame = Time.frameCount;
    }

    private void Notify(KeyCode key)
    {
        if (_CurrentSelectedItem != null)
        {
            _CurrentSelectedItem.gameObject.SendMessage("OnSelect", key, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void ItemChanged(MenuItemBase menuItem)
    {
        CurrentSelectedItem = menuItem;
    }

    /// <summary>
    /// The lobby rechecks whether it can start once an AI has its colour.
    /// </summary>
    public void ControllerChanged()
    {
        if (_PlayerSelect != null)
        {
            _PlayerSelect.ControllerConnectedChanged();
        }
    }

    public void SetItemColor(PlayerColors color)
    {
        SetItemColor(color, color.bodyColor);
    }

    /// <summary>
    /// The slot's colour is recorded for its player; the slot's items highlight in the given
    /// colour (the team's in team mode).
    /// </summary>
    public void SetItemColor(PlayerColors color, Color highlightColor)
    {
        PlayerSettingsContainer.SetPlayerColor(_PlayerIndex, color);

        foreach (BaseReadyUpState state in GetComponentsInChildren<BaseReadyUpState>(true))
        {
            state.ChangeColor(highlightColor);
        }
    }
}
