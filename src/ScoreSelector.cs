/*
 * Writes the chosen integer to MatchOptions.ScoreToWin, then lets the base class show its text.
 */
using UnityEngine;
using System;

public class ScoreSelector : HorizontalIntSelector
{
    [SerializeField]
    MatchType _ScoreMatchType;

    protected override void SelectedItemChanged(Tuple<object, string> selectedItem)
    {        
        MatchOptions.ScoreToWin = (int)selectedItem.Item1;

        base.SelectedItemChanged(selectedItem);
    }
}
