/*
 * Lets the base class update the label, then enables friendly fire only when the chosen integer is
 * 1; any other value disables it.
 */
using UnityEngine;
using System;

public class FriendlyFireSelector : HorizontalIntSelector
{
    protected override void SelectedItemChanged(Tuple<object, string> selectedItem)
    {
        base.SelectedItemChanged(selectedItem);
        int friendlyFireEnabledInt = (int)selectedItem.Item1;
        PlayerSettingsContainer.IsFriendlyFireEnabled = GetBoolFromInt(friendlyFireEnabledInt);
    }
}
