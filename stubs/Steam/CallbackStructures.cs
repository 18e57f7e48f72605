// Stand-in for ManagedSteam's CallbackStructures: what the leaderboard find and download results and the overlay
// callback carry.
using ManagedSteam.SteamTypes;

namespace ManagedSteam.CallbackStructures
{
    public struct LeaderboardFindResult
    {
        public LeaderboardHandle Leaderboard;
    }

    public struct LeaderboardScoresDownloaded
    {
        public LeaderboardEntriesHandle Entries;
        public int EntryCount;
    }

    public struct GameOverlayActivated
    {
        public bool Active;
    }
}
