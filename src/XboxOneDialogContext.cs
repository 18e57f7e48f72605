/// <summary>
/// An enum with two members: ConnectionLost is 0, NoActiveUser is 1.
/// </summary>
public enum XboxOneDialogContext
{
    ConnectionLost,
    NoActiveUser
}
