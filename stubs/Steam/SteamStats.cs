// Part of the ManagedSteam stand-in: the IStats leaderboards, kept locally in <persistentDataPath>/SteamLeaderboards.json
// (read afresh for each request, rewritten after each change). Find-or-create by name keeps the first sort method
// given; KeepBest uploads keep the user's better score (lower for Ascending); ranks are 1-based positions in score
// order, ties going to the earlier score. Downloads: Global takes ranks rangeStart..rangeEnd, GlobalAroundUser the
// user's rank plus rangeStart..rangeEnd (nothing if the user has no score), Friends the user's and friends' entries
// with their global ranks. Results come through the events on the next frame; ioFailure if the file can't be used.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using ManagedSteam.SteamTypes;
using FindResult = ManagedSteam.CallbackStructures.LeaderboardFindResult;
using ScoresDownloaded = ManagedSteam.CallbackStructures.LeaderboardScoresDownloaded;

namespace ManagedSteam
{
    internal sealed partial class SteamStats : IStats
    {
        public sealed class Board
        {
            public string Name { get; set; }
            public string SortMethod { get; set; }
            public string DisplayType { get; set; }
            public List<Entry> Entries { get; set; }
        }

        public sealed class Entry
        {
            public ulong User { get; set; }
            public string Name { get; set; }
            public int Score { get; set; }
            public int[] Details { get; set; }
            public DateTime Time { get; set; }
        }

        private const string FileName = "SteamLeaderboards.json";
        private static readonly object gate = new object();

        private readonly Steam steam;
        // Handle n is the n-th leaderboard name this client has looked up.
        private readonly List<string> handleNames = new List<string>();
        private readonly Dictionary<ulong, List<Entry>> downloads = new Dictionary<ulong, List<Entry>>();
        private readonly Dictionary<ulong, List<int>> downloadRanks = new Dictionary<ulong, List<int>>();

        public SteamStats(Steam steam) { this.steam = steam; }

        public event ResultEvent<FindResult> LeaderboardFindResult;
        public event ResultEvent<ScoresDownloaded> LeaderboardScoresDownloaded;

        public void FindOrCreateLeaderboard(string name, LeaderboardSortMethod sortMethod, LeaderboardDisplayType displayType)
        {
            FindResult result = new FindResult();
            bool failed = false;
            try
            {
                lock (gate)
                {
                    List<Board> boards = Load();
                    if (!boards.Any(b => b.Name == name))
                    {
                        boards.Add(new Board { Name = name, SortMethod = sortMethod.ToString(), DisplayType = displayType.ToString(), Entries = new List<Entry>() });
                        Write(boards);
                    }
                }
                if (!handleNames.Contains(name))
                    handleNames.Add(name);
                result.Leaderboard = new LeaderboardHandle((ulong)(handleNames.IndexOf(name) + 1));
            }
            catch (Exception e) when (e is IOException || e is JsonException || e is UnauthorizedAccessException)
            {
                UnityEngine.Debug.LogWarning("Steam leaderboards: " + e.Message);
                failed = true;
            }
            steam.Post(() => { ResultEvent<FindResult> handler = LeaderboardFindResult; if (handler != null) handler(result, failed); });
        }

        public void DownloadLeaderboardEntries(LeaderboardHandle handle, LeaderboardDataRequest dataRequest, int rangeStart, int rangeEnd)
        {
            ScoresDownloaded result = new ScoresDownloaded();
            bool failed = false;
            try
            {
                List<Entry> ranked = Ranked(BoardOf(handle));
                List<int> ranks = Enumerable.Range(1, ranked.Count).ToList();
                int first = 1, last = ranked.Count;
                if (dataRequest == LeaderboardDataRequest.Global)
                {
                    first = Math.Max(rangeStart, 1);
                    last = Math.Min(rangeEnd, ranked.Count);
                }
                else if (dataRequest == LeaderboardDataRequest.GlobalAroundUser)
                {
                    int userRank = ranked.FindIndex(e => e.User == steam.UserId) + 1;
                    first = userRank == 0 ? 1 : Math.Max(userRank + rangeStart, 1);
                    last = userRank == 0 ? 0 : Math.Min(userRank + rangeEnd, ranked.Count);
                }
                List<int> chosen = ranks.Where(r => r >= first && r <= last
                    && (dataRequest != LeaderboardDataRequest.Friends || IsUserOrFriend(ranked[r - 1].User))).ToList();
                ulong id = (ulong)downloads.Count + 1;
                downloads[id] = chosen.Select(r => ranked[r - 1]).ToList();
                downloadRanks[id] = chosen;
                foreach (Entry entry in downloads[id])
                    steam.KnownNames[entry.User] = entry.Name;
                result.Entries = new LeaderboardEntriesHandle(id);
                result.EntryCount = chosen.Count;
            }
            catch (Exception e) when (e is IOException || e is JsonException || e is UnauthorizedAccessException || e is ArgumentException)
            {
                UnityEngine.Debug.LogWarning("Steam leaderboards: " + e.Message);
                failed = true;
            }
            steam.Post(() => { ResultEvent<ScoresDownloaded> handler = LeaderboardScoresDownloaded; if (handler != null) handler(result, failed); });
        }

        public bool GetDownloadedLeaderboardEntry(LeaderboardEntriesHandle entries, int index, out LeaderboardEntry entry, int[] details)
        {
            entry = new LeaderboardEntry();
            List<Entry> list;
            if (!downloads.TryGetValue(entries.Handle, out list) || index < 0 || index >= list.Count)
                return false;
            entry.User = new SteamID(list[index].User);
            entry.Rank = downloadRanks[entries.Handle][index];
            entry.Score = list[index].Score;
            if (details != null && list[index].Details != null)
                Array.Copy(list[index].Details, details, Math.Min(details.Length, list[index].Details.Length));
            return true;
        }

        /// <summary>
        /// Steam reports each upload's outcome in a LeaderboardScoreUploaded callback on a later
        /// pump. This stub raises no result at all, and a failure reaches only the log.
        /// </summary>
        public void UploadLeaderboardScore(LeaderboardHandle handle, LeaderboardUploadScoreMethod scoreMethod, int score, int[] details)
        {
            try
            {
                string name = NameOf(handle);
                lock (gate)
                {
                    List<Board> boards = Load();
                    Board board = boards.FirstOrDefault(b => b.Name == name);
                    if (board == null)
                        throw new InvalidOperationException("Leaderboard " + name + " is gone from " + FilePath + ".");
                    Entry mine = board.Entries.FirstOrDefault(e => e.User == steam.UserId);
                    if (mine == null)
                        board.Entries.Add(mine = new Entry { User = steam.UserId });
                    else if (scoreMethod == LeaderboardUploadScoreMethod.KeepBest && !IsBetter(board, score, mine.Score))
                        return;
                    mine.Name = steam.UserName;
                    mine.Score = score;
                    // Steam caps each entry's details at 64 ints (k_cLeaderboardDetailsMax). This
                    // stub keeps every int it is given.
                    mine.Details = details == null ? new int[0] : (int[])details.Clone();
                    mine.Time = DateTime.UtcNow;
                    Write(boards);
                }
            }
            catch (Exception e) when (e is IOException || e is JsonException || e is UnauthorizedAccessException
                || e is ArgumentException || e is InvalidOperationException)
            {
                UnityEngine.Debug.LogWarning("Steam leaderboards: upload failed: " + e.Message);
            }
        }

        private static bool IsBetter(Board board, int score, int than)
        {
            return board.SortMethod == LeaderboardSortMethod.Ascending.ToString() ? score < than : score > than;
        }

        private static List<Entry> Ranked(Board board)
        {
            return (board.SortMethod == LeaderboardSortMethod.Ascending.ToString()
                ? board.Entries.OrderBy(e => e.Score) : board.Entries.OrderByDescending(e => e.Score)).ThenBy(e => e.Time).ToList();
        }

        private bool IsUserOrFriend(ulong user)
        {
            return user == steam.UserId || steam.FriendNames.ContainsKey(user);
        }

        private string NameOf(LeaderboardHandle handle)
        {
            ulong index = handle.AsUInt64;
            if (index == 0 || index > (ulong)handleNames.Count)
                throw new ArgumentException("Unknown leaderboard handle " + index + ".");
            return handleNames[(int)index - 1];
        }

        private Board BoardOf(LeaderboardHandle handle)
        {
            string name = NameOf(handle);
            lock (gate)
                return Load().FirstOrDefault(b => b.Name == name) ?? new Board { Name = name, SortMethod = "", Entries = new List<Entry>() };
        }

        private static string FilePath
        {
            get { return Path.Combine(UnityEngine.Application.persistentDataPath ?? "", FileName); }
        }

        private static List<Board> Load()
        {
            string path = FilePath;
            return File.Exists(path) ? JsonSerializer.Deserialize<List<Board>>(File.ReadAllText(path)) : new List<Board>();
        }

        private static void Write(List<Board> boards)
        {
            string path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllText(path + ".tmp", JsonSerializer.Serialize(boards, new JsonSerializerOptions { WriteIndented = true }));
            File.Move(path + ".tmp", path, true);
        }
    }
}
