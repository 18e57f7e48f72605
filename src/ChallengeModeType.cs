/// <summary>
/// Numbers equal the type ids of the challenge level data (ChallengeTypeStoredData.id).
/// </summary>
public enum ChallengeModeType
{
    Obstacle = 0,
    Target = 1
}
