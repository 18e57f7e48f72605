/// <summary>
/// A side's value minus one is its index in the score details.
/// </summary>
public enum HeartDropPlayerPointType
{
    None = 0,
    Gamepad = 1,
    Narwhal = 2
}
