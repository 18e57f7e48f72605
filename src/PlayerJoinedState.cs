/*
 * Readies a joined player's slot panel: Show links the menu items, clears the highlight on the
 * parent's old selection, selects the first linked item, and sets the control hint sprites for the
 * player's controller type.
 */
using UnityEngine;

public class PlayerJoinedState : BaseReadyUpState
{
    [SerializeField]
    private MenuItemLinker _Linker;
    [SerializeField]
    private PlayerSelectControls _ControlInfo;

    public override void Show()
    {
        base.Show();

        _Linker.LinkMenuItems();

        ResetParentSelectedItem();

        _ParentItem.CurrentSelectedItem = _Linker.GetFirstMenuItem();

        SetControlInfo();
    }

    private void ResetParentSelectedItem()
    {
        if (_ParentItem.CurrentSelectedItem != null)
        {
            _ParentItem.CurrentSelectedItem.Unhighlight();
        }
    }

    public override void Resumed()
    {
        // Calls the base Show rather than this override, so resuming skips relinking, reselecting
        // and the sprite update.
        base.Show();
    }

    private void SetControlInfo()
    {
        AssignedControlType controlType = _ParentItem.PlayerControl.ControllerType;
        _ControlInfo.SetSprites(controlType);
    }
}
