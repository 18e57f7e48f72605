/// <summary>
/// Serialized option entry for a combo selector: a value, a localization key and flags for display
/// order, default and value text.
/// </summary>
public class ComboInfo
{
    public object _Value;
    public string _DisplayInfoKey;
    public bool _ReverseDisplayOrder;
    public bool _IsDefault;
    public bool _IncludeValueInDisplay = true;

    public virtual object Value
    {
        get
        {
            return _Value;
        }
    }
}
