// Stand-in for the NP toolkit's ranking (Sony.NP.Ranking): score boards kept locally in a file under
// Application.persistentDataPath (one best score per player and board), ranks computed from them;
// friends are Sony.PS4Host.Friends. Requests complete on the next Main.Update() with their events; while
// the server refuses the account or the title (PS4Host.UnderAge, PS4Host.PatchAvailable) they fail there
// with OnRankingError, the error kept for GetLastError.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Sony.NP
{
    public static class Ranking
    {
        public class Rank
        {
            public int rank;
            public bool provisional;
            public string onlineId;
            public ulong score;
            public string comment;
            public int gameInfoSize;
            public byte[] gameInfoData;
        }

        public static event Messages.EventHandler OnCacheRegistered;
        public static event Messages.EventHandler OnRegisteredNewBestScore;
        public static event Messages.EventHandler OnNotBestScore;
        public static event Messages.EventHandler OnGotOwnRank;
        public static event Messages.EventHandler OnGotFriendRank;
        public static event Messages.EventHandler OnGotRankList;
        public static event Messages.EventHandler OnRankingError;

        private class Entry
        {
            public int board;
            public string onlineId;
            public ulong score;
            public string comment;
        }

        private static bool ownBusy, friendBusy, listBusy;
        private static Rank ownRank;
        private static Rank[] friendRanks = new Rank[0];
        private static Rank[] rankList = new Rank[0];
        private static int countOnServer;
        private static ResultCode lastError;

        private static string FilePath
        {
            get { return Path.Combine(UnityEngine.Application.persistentDataPath, "psn-ranking.txt"); }
        }

        public static ErrorCode RegisterScore(int boardId, ulong score, string comment)
        {
            ErrorCode check = Check();
            if (check != ErrorCode.NP_OK)
            {
                return check;
            }
            string name = PS4Host.UserName;
            Main.Enqueue(delegate
            {
                if (Refused())
                {
                    return;
                }
                bool best = Store(boardId, name, score, comment);
                ownRank = Find(boardId, name);
                Raise(best ? OnRegisteredNewBestScore : OnNotBestScore, best ? Messages.MessageType.RankingNewBestScore : Messages.MessageType.RankingNotBestScore);
            });
            return ErrorCode.NP_OK;
        }

        public static ErrorCode RefreshOwnRank(int boardId)
        {
            ErrorCode check = ownBusy ? ErrorCode.NP_ERR_BUSY : Check();
            if (check != ErrorCode.NP_OK)
            {
                return check;
            }
            ownBusy = true;
            string name = PS4Host.UserName;
            Main.Enqueue(delegate
            {
                ownBusy = false;
                if (Refused())
                {
                    return;
                }
                ownRank = Find(boardId, name);
                Raise(OnGotOwnRank, Messages.MessageType.RankingGotOwnRank);
            });
            return ErrorCode.NP_OK;
        }

        public static ErrorCode RefreshFriendRank(int boardId)
        {
            ErrorCode check = friendBusy ? ErrorCode.NP_ERR_BUSY : Check();
            if (check != ErrorCode.NP_OK)
            {
                return check;
            }
            friendBusy = true;
            List<string> names = new List<string>(PS4Host.Friends);
            names.Add(PS4Host.UserName);
            Main.Enqueue(delegate
            {
                friendBusy = false;
                if (Refused())
                {
                    return;
                }
                friendRanks = Ranked(boardId).Where(r => names.Contains(r.onlineId)).ToArray();
                Raise(OnGotFriendRank, Messages.MessageType.RankingGotFriendRank);
            });
            return ErrorCode.NP_OK;
        }

        /// <summary>Ranks firstIndex (1-based) onwards, count of them.</summary>
        public static ErrorCode RefreshRankList(int boardId, int firstIndex, int count)
        {
            ErrorCode check = listBusy ? ErrorCode.NP_ERR_BUSY : Check();
            if (check != ErrorCode.NP_OK)
            {
                return check;
            }
            listBusy = true;
            Main.Enqueue(delegate
            {
                listBusy = false;
                if (Refused())
                {
                    return;
                }
                List<Rank> all = Ranked(boardId);
                countOnServer = all.Count;
                rankList = all.Skip(global::System.Math.Max(1, firstIndex) - 1).Take(global::System.Math.Max(0, count)).ToArray();
                Raise(OnGotRankList, Messages.MessageType.RankingGotRankList);
            });
            return ErrorCode.NP_OK;
        }

        public static bool RefreshOwnRankIsBusy() { return ownBusy; }
        public static bool RefreshFriendRankIsBusy() { return friendBusy; }
        public static bool RefreshRankListIsBusy() { return listBusy; }

        /// <summary>The user's rank from the last own-rank refresh or registration; rank 0 when unranked.</summary>
        public static Rank GetOwnRank()
        {
            if (ownRank != null)
            {
                return ownRank;
            }
            Rank none = new Rank();
            none.onlineId = PS4Host.UserName;
            none.comment = string.Empty;
            none.gameInfoData = new byte[0];
            return none;
        }

        public static Rank[] GetFriendRanks() { return friendRanks; }
        public static Rank[] GetRankList() { return rankList; }
        public static int GetRanksCountOnServer() { return countOnServer; }

        public static ErrorCode GetLastError(out ResultCode result)
        {
            result = lastError;
            return ErrorCode.NP_OK;
        }

        /// <summary>Keeps the player's best score on the board; true when this one is the new best.</summary>
        private static bool Store(int boardId, string onlineId, ulong score, string comment)
        {
            List<Entry> entries = Load();
            Entry mine = entries.FirstOrDefault(e => e.board == boardId && e.onlineId == onlineId);
            if (mine != null && !Better(score, mine.score))
            {
                return false;
            }
            if (mine == null)
            {
                mine = new Entry();
                mine.board = boardId;
                mine.onlineId = onlineId;
                entries.Add(mine);
            }
            mine.score = score;
            mine.comment = (comment ?? string.Empty).Replace('\t', ' ').Replace('\n', ' ').Replace('\r', ' ');
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, entries.Select(e => e.board + "\t" + e.onlineId + "\t" + e.score + "\t" + e.comment).ToArray());
            return true;
        }

        internal static void ResetState()
        {
            OnCacheRegistered = OnRegisteredNewBestScore = OnNotBestScore = null;
            OnGotOwnRank = OnGotFriendRank = OnGotRankList = OnRankingError = null;
            ownBusy = friendBusy = listBusy = false;
            ownRank = null;
            friendRanks = rankList = new Rank[0];
            countOnServer = 0;
            lastError = new ResultCode();
        }

        private static bool Better(ulong score, ulong than)
        {
            return PS4Host.RankingLowerIsBetter ? score < than : score > than;
        }

        private static ErrorCode Check()
        {
            ErrorCode code = !Main.Initialized ? ErrorCode.NP_ERR_NOT_INITIALIZED : !User.IsSignedIn ? ErrorCode.NP_ERR_NOT_SIGNED_IN : ErrorCode.NP_OK;
            if (code != ErrorCode.NP_OK)
            {
                lastError = new ResultCode("Ranking", code, unchecked((int)0x80550006));
            }
            return code;
        }

        /// <summary>The server's answer to a refused account (under age) or title (a newer patch exists): the error, through OnRankingError.</summary>
        private static bool Refused()
        {
            int sce = PS4Host.PatchAvailable ? unchecked((int)0x8055000F) : PS4Host.UnderAge ? unchecked((int)0x8055000B) : 0;
            if (sce != 0)
            {
                lastError = new ResultCode("Ranking", ErrorCode.NP_ERR_FAILED, sce);
                Raise(OnRankingError, Messages.MessageType.RankingError);
            }
            return sce != 0;
        }

        private static void Raise(Messages.EventHandler handler, Messages.MessageType type)
        {
            if (handler != null)
            {
                handler(new Messages.PluginMessage(type, type.ToString()));
            }
        }

        private static Rank Find(int boardId, string onlineId)
        {
            return Ranked(boardId).FirstOrDefault(r => r.onlineId == onlineId);
        }

        /// <summary>The board's entries best first; equal scores share a rank.</summary>
        private static List<Rank> Ranked(int boardId)
        {
            List<Entry> board = Load().Where(e => e.board == boardId).ToList();
            List<Entry> sorted = PS4Host.RankingLowerIsBetter ? board.OrderBy(e => e.score).ToList() : board.OrderByDescending(e => e.score).ToList();
            List<Rank> ranks = new List<Rank>();
            foreach (Entry e in sorted)
            {
                Rank r = new Rank();
                r.rank = 1 + sorted.Count(o => Better(o.score, e.score));
                r.onlineId = e.onlineId;
                r.score = e.score;
                r.comment = e.comment;
                r.gameInfoData = new byte[0];
                ranks.Add(r);
            }
            return ranks;
        }

        private static List<Entry> Load()
        {
            List<Entry> entries = new List<Entry>();
            if (!File.Exists(FilePath))
            {
                return entries;
            }
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] parts = line.Split('\t');
                int board;
                ulong score;
                if (parts.Length >= 3 && int.TryParse(parts[0], out board) && ulong.TryParse(parts[2], out score))
                {
                    Entry e = new Entry();
                    e.board = board;
                    e.onlineId = parts[1];
                    e.score = score;
                    e.comment = parts.Length > 3 ? parts[3] : string.Empty;
                    entries.Add(e);
                }
            }
            return entries;
        }
    }
}
