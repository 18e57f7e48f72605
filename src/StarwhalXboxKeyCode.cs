/// <summary>
/// Xbox buttons; each value matches the PlaystationKeyCode member at that position.
/// </summary>
public enum StarwhalXboxKeyCode
{
    A,
    B,
    X,
    Y,
    L1,
    R1,
    Start
}
