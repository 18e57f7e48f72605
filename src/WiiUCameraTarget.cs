/// <summary>
/// TV is 0 and GamePad 1; SwitchGamepadSource uses GamePad's 1 as the source.
/// </summary>
public enum WiiUCameraTarget
{
    TV,
    GamePad
}
