/*
 * Combo selector whose options are serialized integers; the base for the settings selectors that
 * cast the chosen value back to int.
 */
using System;
using System.Text;
using UnityEngine;

public class HorizontalIntSelector : HorizontalComboSelector
{
    [SerializeField]
    protected IntComboInfo[] _ComboInfo;

    protected override ComboInfo[] GetComboInfo()
    {
        return _ComboInfo;
    }

    protected override string GetDisplayText(ComboInfo option)
    {
        StringBuilder displayText = new StringBuilder();

        // Reversed order gives the localized text, a space, then the value, and always includes
        // the value.
        if (option._ReverseDisplayOrder)
        {
            displayText.Append(Localization.Get(option._DisplayInfoKey));
            displayText.Append(" ");
            displayText.Append(option.Value);
        }
        else
        {
            // In normal order, value 3 with a key gives "3 " followed by the localized text; with
            // neither value nor key the text is empty.
            if (option._IncludeValueInDisplay)
            {
                displayText.Append(option.Value + " ");
            }

            if (!string.IsNullOrEmpty(option._DisplayInfoKey))
            {
                displayText.Append(Localization.Get(option._DisplayInfoKey));
            }
        }

        return displayText.ToString();
    }

    protected bool GetBoolFromInt(int value)
    {
        // Only exactly 1 maps to true; 0, 2 and -1 all give false.
        return value == 1;
    }
}

[Serializable]
public class IntComboInfo : ComboInfo
{
    public int _Value;

    public override object Value
    {
        get
        {
            return _Value;
        }
    }
}
