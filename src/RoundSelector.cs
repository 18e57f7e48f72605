/*
 * Writes the chosen integer to MatchOptions.Rounds, then lets the base class update the label.
 */
using UnityEngine;
using System;

public class RoundSelector : HorizontalIntSelector
{
    protected override void SelectedItemChanged(Tuple<object, string> selectedItem)
    {
        int roundCount = (int)selectedItem.Item1;
        MatchOptions.Rounds = roundCount;
        base.SelectedItemChanged(selectedItem);
    }
}
