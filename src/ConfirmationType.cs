/// <summary>
/// Which action a confirmation prompt asks the player to confirm.
/// </summary>
public enum ConfirmationType
{
    Exit,
    Restart
}
