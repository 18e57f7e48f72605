/// <summary>
/// GamepadControl answers true while InControl still lists its device.
/// </summary>
public interface IControllerConnected
{
    bool IsControllerConnected();
}
