/// <summary>
/// Vibrate takes separate strengths for the left and right motors.
/// </summary>
public interface IControllerVibrate
{
    void Vibrate(float leftMotor, float rightMotor);
    void StopVibrate();
}
