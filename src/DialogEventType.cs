/// <summary>
/// Which dialog answer an event reports; Ok is the default value.
/// </summary>
public enum DialogEventType
{
    Ok,
    Yes,
    No
}
