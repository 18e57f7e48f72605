/// <summary>
/// Medal thresholds of a challenge level in whole seconds; a time at or under a threshold earns
/// that medal.
/// </summary>
public class MedalTimes
{
    public int platinum;
    public int gold;
    public int silver;
    public int bronze;

    /// <summary>
    /// No time, or a time over the bronze threshold, earns none.
    /// </summary>
    public MedalType GetMedalType(float? timeInSeconds)
    {
        if (!timeInSeconds.HasValue)
        {
            return MedalType.none;
        }

        float time = timeInSeconds.Value;

        if (time <= platinum)
        {
            return MedalType.platinum;
        }
        if (time <= gold)
        {
            return MedalType.gold;
        }
        if (time <= silver)
        {
            return MedalType.silver;
        }
        if (time <= bronze)
        {
            return MedalType.bronze;
        }

        return MedalType.none;
    }
}
