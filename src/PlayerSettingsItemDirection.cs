/// <summary>
/// Direction of a settings item step; None is the zero default.
/// </summary>
public enum PlayerSettingsItemDirection
{
    None,
    Left,
    Right
}
