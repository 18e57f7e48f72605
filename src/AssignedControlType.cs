/// <summary>
/// Lists the control types that can be assigned, including several kinds of gamepad.
/// </summary>
public enum AssignedControlType
{
    AI,
    Arrows,
    GamePad,
    PS3GamePad,
    PS4GamePad,
    WiiGamePad,
    WiiUProController,
    Wiimote,
    XboxOne
}
