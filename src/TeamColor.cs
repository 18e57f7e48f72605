/// <summary>
/// None means no team; PlayerReadyUp gives a freed slot None.
/// </summary>
public enum TeamColor
{
    None,
    Red,
    Blue,
    Green,
    Yellow
}
