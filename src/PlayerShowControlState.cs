/*
 * Control-help screen for a slot: Show activates the control widget that matches the slot's
 * controller type, then runs the base Show.
 */
using UnityEngine;

public class PlayerShowControlState : BaseReadyUpState
{
    [SerializeField]
    private PlayerSelectControls _ControlInfo;

    public override void Show()
    {
        SetControlInfo();
        base.Show();
    }

    private void SetControlInfo()
    {
        AssignedControlType controlType = _ParentItem.PlayerControl.ControllerType;
        // In debug builds, the controller type is first mapped through the control manager's debug
        // override.
        if (Debug.isDebugBuild)
        {
            controlType = PlayerControlManager.GetDebugControlType(controlType);
        }

        // Throws if no widget matches the type.
        _ControlInfo.ShowControls(controlType);
    }
}
