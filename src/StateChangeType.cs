/// <summary>
/// Change, Suspend or Resume; the state manager has calls with these names.
/// </summary>
public enum StateChangeType
{
    Change,
    Suspend,
    Resume
}
