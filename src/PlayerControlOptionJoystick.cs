/// <summary>
/// Joystick options; Idle is the zero default, then TurnLeft and TurnRight.
/// </summary>
public enum PlayerControlOptionJoystick
{
    Idle,
    TurnLeft,
    TurnRight
}
