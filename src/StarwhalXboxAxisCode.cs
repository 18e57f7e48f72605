/// <summary>
/// Xbox pad axes, listed in the same order as PlaystationAxisCode.
/// </summary>
public enum StarwhalXboxAxisCode
{
    LeftAnalogX,
    LeftAnalogY,
    RightAnalogX,
    RightAnalogY,
    DpadX,
    DpadY,
    L2,
    R2
}
