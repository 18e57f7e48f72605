/*
 * Shows a player's ready panel, tinting the ready label with the highlighted font colour from the
 * parent item's settings before the base Show runs.
 */
using UnityEngine;

public class PlayerReadyState : BaseReadyUpState 
{
    [SerializeField]
    private UILabel _ReadyLabel;

    public override void Show()
    {
        SetReadyLabelColor();
        base.Show();
    }

    private void SetReadyLabelColor()
    {
        _ReadyLabel.color = _ParentItem.Settings._Color.highlightedFontColor;
    }
}
