/// <summary>
/// Player GUI display kinds; None is the zero default value.
/// </summary>
public enum PlayerGUIDisplayType
{
    None,
    Score,
    HeartDrop
}
