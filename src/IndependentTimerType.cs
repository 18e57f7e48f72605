/// <summary>
/// GameTimer reads seconds remaining for Countdown and seconds since start for StopWatch.
/// </summary>
public enum IndependentTimerType
{
    Countdown,
    StopWatch
}
