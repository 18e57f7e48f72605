// Stand-in for ManagedSteam's Steam client object, its IStats/IFriends interfaces and callback delegates. The
// signed-in user and the friends list come from settings (see Steamworks.cs); results and callbacks are queued and
// delivered on the engine's next frame (UnityEngine.EngineHost.Scheduler), as Steam delivers them on the next pump.
// Host-facing: SetOverlayActive(bool) opens or closes the overlay, raising GameOverlayActivated on the next frame;
// StoredAchievements and StoredStats, what Steam holds for the user (SteamUserStats.cs).
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ManagedSteam.SteamTypes;
using OverlayActivated = ManagedSteam.CallbackStructures.GameOverlayActivated;

namespace ManagedSteam
{
    public delegate void CallbackEvent<T>(T value);

    public delegate void ResultEvent<T>(T value, bool ioFailure);

    public interface IStats
    {
        event ResultEvent<CallbackStructures.LeaderboardFindResult> LeaderboardFindResult;
        event ResultEvent<CallbackStructures.LeaderboardScoresDownloaded> LeaderboardScoresDownloaded;
        void FindOrCreateLeaderboard(string name, LeaderboardSortMethod sortMethod, LeaderboardDisplayType displayType);
        void DownloadLeaderboardEntries(LeaderboardHandle handle, LeaderboardDataRequest dataRequest, int rangeStart, int rangeEnd);
        bool GetDownloadedLeaderboardEntry(LeaderboardEntriesHandle entries, int index, out LeaderboardEntry entry, int[] details);
        void UploadLeaderboardScore(LeaderboardHandle handle, LeaderboardUploadScoreMethod scoreMethod, int score, int[] details);
        bool SetAchievement(string name);
        bool SetStat(string name, int data);
        bool GetStat(string name, out int data);
        bool StoreStats();
    }

    public interface IFriends
    {
        event CallbackEvent<OverlayActivated> GameOverlayActivated;
    }

    public class Steam
    {
        private readonly SteamStats stats;
        private readonly SteamFriends friends;
        private bool running = true;

        internal Steam(ulong userId, string userName, Dictionary<ulong, string> friendNames)
        {
            UserId = userId;
            UserName = userName;
            FriendNames = friendNames;
            stats = new SteamStats(this);
            friends = new SteamFriends();
        }

        internal ulong UserId { get; private set; }
        internal string UserName { get; private set; }
        internal Dictionary<ulong, string> FriendNames { get; private set; }
        // Names of other users, learnt from the leaderboard entries downloaded.
        internal readonly Dictionary<ulong, string> KnownNames = new Dictionary<ulong, string>();

        public IStats Stats { get { return stats; } }

        public IFriends Friends { get { return friends; } }

        /// <summary>Host-facing: the achievements and stats Steam holds for the user (what StoreStats stored).</summary>
        public List<string> StoredAchievements { get { return stats.Stored().Achievements; } }

        public Dictionary<string, int> StoredStats { get { return stats.Stored().Stats; } }

        public void SetOverlayActive(bool active)
        {
            Post(() => friends.Raise(new OverlayActivated { Active = active }));
        }

        internal string NicknameOf(ulong id)
        {
            string name;
            if (id == UserId)
                return UserName;
            if (FriendNames.TryGetValue(id, out name) || KnownNames.TryGetValue(id, out name))
                return name;
            return "[unknown]";
        }

        internal void Post(Action callback)
        {
            Task.Factory.StartNew(() => { if (running) callback(); }, CancellationToken.None, TaskCreationOptions.None,
                UnityEngine.EngineHost.Scheduler);
        }

        internal void Shutdown()
        {
            running = false;
        }

        private sealed class SteamFriends : IFriends
        {
            public event CallbackEvent<OverlayActivated> GameOverlayActivated;

            public void Raise(OverlayActivated value)
            {
                CallbackEvent<OverlayActivated> handler = GameOverlayActivated;
                if (handler != null)
                    handler(value);
            }
        }
    }
}
