/// <summary>
/// Whose recorded run a GhostPlayer or a saved GhostData replays.
/// </summary>
public enum GhostType
{
    Me,
    Friend,
    Rival
}
