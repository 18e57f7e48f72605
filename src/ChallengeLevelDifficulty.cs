/// <summary>
/// Difficulty stored with each challenge level; Easy is the default value.
/// </summary>
public enum ChallengeLevelDifficulty
{
    Easy,
    Medium,
    Hard
}
