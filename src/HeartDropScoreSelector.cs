/*
 * Offers pairs of maximum scores for the heart-drop match type, with each option holding two
 * integers shown as "first / second". When the selection changes, it passes the pair to the
 * heart-drop mode's score controller before the base class updates the label. Because of that
 * order, the controller is set up again on every rebuild and on every arrow press.
 */
using UnityEngine;
using System;
using System.Text;

public class HeartDropScoreSelector : HorizontalComboSelector
{
    [SerializeField]
    protected DoubleValueComboInfo[] _ComboInfo;

    [SerializeField]
    private MatchTypeHeartDrop _HeartDropMode;

    protected override ComboInfo[] GetComboInfo()
    {
        return _ComboInfo;
    }

    protected override void SelectedItemChanged(Tuple<object, string> selectedItem)
    {
        Tuple<int, int> newScoreTuple = selectedItem.Item1 as Tuple<int, int>;
        _HeartDropMode.ScoreController.SetupMaxScores(newScoreTuple);
        base.SelectedItemChanged(selectedItem);
    }

    protected override string GetDisplayText(ComboInfo option)
    {
        DoubleValueComboInfo doubleValue = option as DoubleValueComboInfo;

        StringBuilder displayText = new StringBuilder();

        if (option._IncludeValueInDisplay)
        {
            Tuple<int, int> tuple = doubleValue.Value as Tuple<int, int>;
            // With 5 and 3 the text is "5 / 3". When _IncludeValueInDisplay is off the label is
            // empty, since no localization key is used here.
            displayText.Append(tuple.Item1 + " / " + tuple.Item2);
        }

        return displayText.ToString();
    }
}

[Serializable]
public class DoubleValueComboInfo : ComboInfo
{
    [SerializeField]
    [FieldName("GamepadScore")]
    int _Value;

    [SerializeField]
    [FieldName("NarwhalScore")]
    int _SecondValue;

    public override object Value
    {
        get
        {
            return Tuple.Create(_Value, _SecondValue);
        }
    }
}
