/// <summary>
/// Member names must match GameMatchVisual child names, since Show(EndGameType) compares them as
/// strings.
/// </summary>
public enum EndGameType
{
    RoundWon,
    MatchFinished,
    GameFinished,
    Timeout,
    ObstacleComplete,
    TargetComplete
}
