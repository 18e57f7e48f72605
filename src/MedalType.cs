/// <summary>
/// Ordered worst to best; MedalTimes.GetMedalType returns none above the bronze threshold.
/// </summary>
public enum MedalType
{
    none,
    bronze,
    silver,
    gold,
    platinum
}
