/// <summary>
/// Handlers of this delegate take one Player and return nothing.
/// </summary>
public delegate void PlayerEvent(Player player);
