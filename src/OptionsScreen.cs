using InControl;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class OptionsScreen : BaseMenuScreen
{
    [SerializeField]
    private OptionsPanel[] _OptionPanels;                                   // Our option panels are stored in a array inside the inspector

    [SerializeField]
    private UIToggle _AllowPauseToggle;

    [SerializeField]
    private UIToggle _AllowSlowmoToggle;

    [SerializeField]
    private UIToggle _AllowCameraShakeToggle;

    [SerializeField]
    private UIToggle _FullScreenToggle;

    [SerializeField]
    private UIToggle _EffectEnabledToggle;

    [SerializeField]
    private UIToggle _XInputEnabledToggle;

    [SerializeField]
    private GhostTransparencySelector _GhostTransparency;

    [SerializeField]
    private LanguageSelector _LanguageSelector;

    [SerializeField]
    private GuiLayoutSelector _GUISelector;

    [SerializeField]
    private InControlManager _InputManager;

    /// <summary>
    /// Panels are kept in a linked list so cycling can wrap from the last panel back to the first.
    /// </summary>
    private LinkedList<OptionsPanel> _OptionPanelsList = new LinkedList<OptionsPanel>();    // To make it easier to switch between the panels, we create a double linked list and move across it
    private LinkedListNode<OptionsPanel> _CurrentlySelectedPanel;

    /// <summary>
    /// The list is built once here; Enter only resets the selection to the first panel.
    /// </summary>
    public override void InitializeState()
    {
        CreatedOptionsLinkedList();
        base.InitializeState();
    }

    /// <summary>
    /// Called from options loader after all data has been loaded
    /// </summary>
    public void Initialize()
    {
        _AllowPauseToggle.startsActive = GameOptions.AllowPause;
        _AllowSlowmoToggle.startsActive = GameOptions.AllowSlowMo;
        _AllowCameraShakeToggle.startsActive = GameOptions.AllowCameraShake;
        _EffectEnabledToggle.startsActive = GameOptions.AllowScreenEffects;
        _FullScreenToggle.startsActive = GameOptions.IsFullScreen;
        _XInputEnabledToggle.startsActive = GameOptions.EnableXInput;

        _LanguageSelector.Initialize();
        _GUISelector.Initialize();

        _InputManager.Setup();

        _GhostTransparency.SetSliderValue();
    }

    private void CreatedOptionsLinkedList()
    {
        // Construct our option panel linked list
        foreach (OptionsPanel panel in _OptionPanels)
        {
            _OptionPanelsList.AddLast(panel);
        }

        // Start off with the first panel displayed
        ShowFirstPanel();
    }

    /// <summary>
    /// On a first entry there is no current panel, so nothing is unselected or hidden; later
    /// entries hide the previous panel before showing the first.
    /// </summary>
    private void ShowFirstPanel()
    {
        // Because we might be coming back from level select, we need to hide the current panel before showing the new one
        // So check if null to check if we just got here or not
        if (_CurrentlySelectedPanel != null)
        {
            selectedMenuItem.UnSelect();
            _CurrentlySelectedPanel.Value.Hide();
        }

        _CurrentlySelectedPanel = _OptionPanelsList.First;
        _CurrentlySelectedPanel.Value.Show();
    }

    public override void Enter()
    {
        ShowFirstPanel();

        base.Enter();
    }

    /// <summary>
    /// Options are saved on every exit from this screen, including exits through ExitStatePressed.
    /// </summary>
    public override void Exit()
    {
        base.Exit();

        UserSaving.Save();
    }

    #region Input
    public override void ExitStatePressed()
    {
        stateManager.ChangeState<TitleScreen>();
        base.ExitStatePressed();
    }

    public void AllowPauseToggled()
    {
        GameOptions.AllowPause = _AllowPauseToggle.value;
    }

    public void AllowSlowmoToggled()
    {
        GameOptions.AllowSlowMo = _AllowSlowmoToggle.value;
    }

    public void AllowCameraShakeToggled()
    {
        GameOptions.AllowCameraShake = _AllowCameraShakeToggle.value;
    }

    public void FullScreenToggled()
    {
        GameOptions.IsFullScreen = _FullScreenToggle.value;
    }

    public void EffectsEnabledToggled()
    {
        GameOptions.AllowScreenEffects = _EffectEnabledToggle.value;
        PostEffectController.SetEffectEnabled(GameOptions.AllowScreenEffects);
    }

    /// <summary>
    /// Input devices are set up again so the XInput change applies at once.
    /// </summary>
    public void EnableXInputToggled()
    {
        GameOptions.EnableXInput = _XInputEnabledToggle.value;
        _InputManager.Setup();
    }

    #endregion

    /// <summary>
    /// Only one right press cycles panels; there is no key to move back, cycling wraps via
    /// NextOrFirst.
    /// </summary>
    public override void UpdateState()
    {
        if (PlayerControlManager.CheckButtonPress(playerControl => playerControl.CheckLeaderboardRight()))
        {
            ChangeToNextOptionsPanel();
        }

        base.UpdateState();
    }

    /// <summary>
    /// The old item is unselected and the panel hidden before moving, and the new panel's own
    /// remembered item becomes the selection, so each panel keeps its cursor.
    /// </summary>
    private void ChangeToNextOptionsPanel()
    {
        selectedMenuItem.UnSelect();
        _CurrentlySelectedPanel.Value.Hide();
        _CurrentlySelectedPanel = _CurrentlySelectedPanel.NextOrFirst();
        _CurrentlySelectedPanel.Value.Show();

        OptionsPanel newPanel = _CurrentlySelectedPanel.Value;

        SelectedMenuItem = newPanel.GetCurrentSelectedItem();
    }
}
