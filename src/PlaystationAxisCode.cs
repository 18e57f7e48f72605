/// <summary>
/// PlayStation pad axes (sticks, d-pad, triggers), numbered zero to seven.
/// </summary>
public enum PlaystationAxisCode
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
