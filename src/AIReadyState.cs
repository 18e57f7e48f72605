/*
 * Shows the ready-up screen for an AI-controlled slot. Show sets the leave-prompt sprite, then
 * sets up the team selector in team mode or the colour selector otherwise. It then tells the
 * parent slot its controller changed and runs the base Show.
 */
using UnityEngine;

public class AIReadyState : BaseReadyUpState
{
    [SerializeField]
    private PlayerSelectControls _ControlInfo;
    [SerializeField]
    private AISelectColor _AIColor;
    [SerializeField]
    private AISelectTeam _AITeam;

    public override void Show()
    {
        SetControlInfo();
        if (PlayerSettingsContainer.IsInTeamMode)
        {
            _AITeam.Setup();
        }
        else
        {
            _AIColor.Setup();
        }
        // The parent is notified only after the selector has been set up, so it sees the colour or
        // team just chosen.
        _ParentItem.ControllerChanged();
        base.Show();
    }

    private void SetControlInfo()
    {
        AssignedControlType controlType = _ParentItem.PlayerControl.ControllerType;
        _ControlInfo.SetSprites(controlType);
    }
}
