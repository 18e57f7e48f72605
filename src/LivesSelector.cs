/*
 * Writes the chosen integer to MatchOptions.GameLives before the base class updates the label.
 */
using UnityEngine;
using System;

public class LivesSelector : HorizontalIntSelector
{
    protected override void SelectedItemChanged(Tuple<object, string> selectedItem)
    {
        int lifeCount = (int)selectedItem.Item1;
        MatchOptions.GameLives = lifeCount;

        base.SelectedItemChanged(selectedItem);
    }
}
