/// <summary>
/// Saved by number as one-byte keys of SaveData.Stats, so members keep their values.
/// </summary>
public enum StatName
{
    RoundsOfVersusMode = 0,
    DeathsInChallengeMode = 1,
    ShatteredBlockOfIce = 2,
    BronzeMedals = 3,
    SilverMedals = 4,
    GoldMedals = 5,
    PlatinumMedals = 6,
    HeartHit = 7,
    PointInScoreAttack = 8
}
