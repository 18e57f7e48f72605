public interface IControllerVibrate
{
    void Vibrate(float intensity);
    void Vibrate(float leftMotor, float rightMotor);
    void StopVibrate();
}
