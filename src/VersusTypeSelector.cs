/*
 * Lets the base class update the label, then turns team mode on only when the chosen integer is 1.
 */
using System;
using UnityEngine;

public class VersusTypeSelector : HorizontalIntSelector
{
    protected override void SelectedItemChanged(Tuple<object, string> selectedItem)
    {
        base.SelectedItemChanged(selectedItem);
        int teamModeEnabledInt = (int)selectedItem.Item1;
        PlayerSettingsContainer.IsInTeamMode = GetBoolFromInt(teamModeEnabledInt);
    }
}
