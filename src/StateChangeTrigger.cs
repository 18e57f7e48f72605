/// <summary>
/// Triggers for a state change, numbered zero to three in listed order.
/// </summary>
public enum StateChangeTrigger
{
    OnItemTriggered,
    OnStartPress,
    OnExitPress,
    OnDelayExitPress
}
