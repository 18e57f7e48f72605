// Stand-in for ManagedSteam's SteamTypes: Steam ids, leaderboard handles and entries, and the leaderboard enums.
// A zero handle is "no leaderboard" (the callers wait on it).
namespace ManagedSteam.SteamTypes
{
    public struct SteamID
    {
        private readonly ulong id;

        public SteamID(ulong id) { this.id = id; }

        public ulong AsUInt64 { get { return id; } }

        // Exactly the decimal id: the game keys ghosts by this text and also by the plain ulong's text.
        public override string ToString() { return id.ToString(System.Globalization.CultureInfo.InvariantCulture); }
    }

    public struct LeaderboardHandle
    {
        private readonly ulong handle;

        internal LeaderboardHandle(ulong handle) { this.handle = handle; }

        public ulong AsUInt64 { get { return handle; } }
    }

    public struct LeaderboardEntriesHandle
    {
        internal readonly ulong Handle;

        internal LeaderboardEntriesHandle(ulong handle) { Handle = handle; }
    }

    public struct LeaderboardEntry
    {
        public SteamID User;
        public int Rank;
        public int Score;
    }

    public enum LeaderboardSortMethod
    {
        Ascending,
    }

    public enum LeaderboardDisplayType
    {
        TimeMilliSeconds,
    }

    public enum LeaderboardDataRequest
    {
        Global,
        GlobalAroundUser,
        Friends,
    }

    public enum LeaderboardUploadScoreMethod
    {
        KeepBest,
    }
}
