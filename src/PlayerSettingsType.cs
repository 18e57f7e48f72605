/// <summary>
/// Kinds of player setting: colour, team or costume, numbered from zero.
/// </summary>
public enum PlayerSettingsType
{
    Color,
    Team,
    Costume
}
