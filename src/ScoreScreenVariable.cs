/*
 * Holds one score-screen statistic: a localization key and a sprite name for its label, plus one
 * integer per player slot.
 */
using UnityEngine;

[System.Serializable]
public class ScoreScreenVariable {

    [SerializeField]
    private string _DisplayKey;
    [SerializeField]
    private string _DisplaySprite;

    /// <summary>
    /// This array is not serialized, so it must be created by Initialize or the constructor before
    /// any set, increment or read.
    /// </summary>
    private int[] _VariableValue;

    public ScoreScreenVariable(int[] variableData)
    {
        Initialize();
        // The array has a fixed length of four, so Array.Copy throws if variableData has more than
        // four elements; shorter input leaves the remaining slots at 0.
        System.Array.Copy(variableData, _VariableValue, variableData.Length);
    }

    public void Initialize()
    {
        _VariableValue = new int[4];
    }
    
    public void SetTitle(string displayText)
    {
        _DisplayKey = displayText;
    }

    public void SetPlayerValue(int index, int inValue)
    {
        _VariableValue[index] = inValue;
    }

    public void IncrementPlayerValue(int index, int amount = 1)
    {
        _VariableValue[index] = _VariableValue[index] + amount;
    }

    public void DecrementPlayerValue(int index)
    {
        // Decrementing clamps the value to 0..999, so 0 stays 0; incrementing has no clamp.
        _VariableValue[index] = Mathf.Clamp(_VariableValue[index] - 1, 0, 999);
    }	

    public string GetDisplayText()
    {
        return Localization.Get(_DisplayKey);
    }

    public string GetDisplaySprite()
    {
        return _DisplaySprite;
    }

    public int[] GetValues()
    {
        // This returns the internal array rather than a copy, so callers that write to it change
        // this variable.
        return _VariableValue;
    }

    public void Clear()
    {
        for(int i = 0; i < _VariableValue.Length; ++i)
        {
            _VariableValue[i] = 0;
        }
    }

} // END CLASS: ScoreScreenVariable
