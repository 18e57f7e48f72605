/// <summary>
/// Saved by number; 0 is the default layout of SaveData and GameOptions.
/// </summary>
public enum GUILayoutType
{
    Bottom = 0,
    Corners = 1,
    Top = 2
}
