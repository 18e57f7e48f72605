/*
 * Integer selector that writes the chosen value to MatchOptions.GameTimeOption and shows that
 * value divided by 60, rounded up.
 */
using UnityEngine;
using System;
using System.Text;

public class TimeSelector : HorizontalIntSelector
{
    protected override void SelectedItemChanged(Tuple<object, string> selectedItem)
    {
        int gameTime = (int)selectedItem.Item1;
        MatchOptions.GameTimeOption = gameTime;
        base.SelectedItemChanged(selectedItem);
    }

    protected override string GetDisplayText(ComboInfo _option)
    {
        StringBuilder displayText = new StringBuilder();

        if (_option._IncludeValueInDisplay)
        {
            // Dividing by 60f keeps the fraction before rounding up, so 90 shows as 2, 120 as 2
            // and 30 as 1.
            displayText.Append(Mathf.CeilToInt((int)_option.Value / 60f) + " ");
        }

        if (!string.IsNullOrEmpty(_option._DisplayInfoKey))
        {
            displayText.Append(Localization.Get(_option._DisplayInfoKey));
        }
        
        return displayText.ToString();
    }
}
