/// <summary>
/// Declared from easiest to hardest, and easy is 0, the default.
/// </summary>
public enum AIDifficultyLevel
{
    easy,
    normal,
    hard
}
