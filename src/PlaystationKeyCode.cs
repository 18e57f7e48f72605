/// <summary>
/// PlayStation pad buttons, numbered zero to six in listed order.
/// </summary>
public enum PlaystationKeyCode
{
    Cross,
    Circle,
    Square,
    Triangle,
    L1,
    R1,
    Start
}
