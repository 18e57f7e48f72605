/// <summary>
/// Three leaderboard views: global top, global personal rank, and friends only.
/// </summary>
public enum LeaderboardViewType
{
    GlobalTop,
    GlobalPersonalRank,
    Friends
}
