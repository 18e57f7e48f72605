// Stand-in for the Xbox One leaderboards plug-in (Leaderboards.LeaderboardManager): stats kept locally
// in a file under Application.persistentDataPath (set by the host, ConsoleUtils.XboxOneHost.SetStat),
// leaderboards over them (global, skip to a user, the user's social group) ranked here. A request fails
// before Create, for a user not signed in, with another service config id, or while offline; it completes at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataPlatform;
using UnityAOT;

namespace Leaderboards
{
    public static class LeaderboardManager
    {
        /// <summary>Result code of a failed request.</summary>
        private const int NotAvailable = unchecked((int)0x80070490);

        private class Entry
        {
            public string stat;
            public string xuid;
            public string gamertag;
            public long value;
        }

        private static bool created;
        private static readonly Dictionary<string, KeyValuePair<string, bool>> boards = new Dictionary<string, KeyValuePair<string, bool>>();

        private static string FilePath
        {
            get { return Path.Combine(UnityEngine.Application.persistentDataPath, "xbl-stats.txt"); }
        }

        public static void Create()
        {
            created = true;
        }

        /// <summary>The whole leaderboard, best first.</summary>
        public static GetObjectAsyncOp<LeaderboardResults> GetLeaderboardAsync(int userId, string serviceConfigId, string leaderboardName, object callback)
        {
            KeyValuePair<string, bool> board = Board(leaderboardName);
            return Request(userId, serviceConfigId, callback, delegate { return Ranked(Entries(board.Key), board.Value); });
        }

        /// <summary>A page of maxItems rows around the user with this XUID; no rows when the user has no score.</summary>
        public static GetObjectAsyncOp<LeaderboardResults> GetLeaderboardWithSkipToUserAsync(int userId, string serviceConfigId, string leaderboardName, string skipToXuid, int maxItems, object callback)
        {
            KeyValuePair<string, bool> board = Board(leaderboardName);
            return Request(userId, serviceConfigId, callback, delegate
            {
                List<LeaderboardResultRow> rows = Ranked(Entries(board.Key), board.Value);
                int index = rows.FindIndex(r => r.Xuid == skipToXuid);
                if (index < 0)
                {
                    return new List<LeaderboardResultRow>();
                }
                int start = Math.Max(0, Math.Min(index - maxItems / 2, rows.Count - maxItems));
                return rows.Skip(start).Take(maxItems).ToList();
            });
        }

        /// <summary>The stat of the user and the user's friends (ConsoleUtils.XboxOneHost.Friends), ranked among them.</summary>
        public static GetObjectAsyncOp<LeaderboardResults> GetLeaderboardForSocialGroupAsyncWithSortOrder(int userId, string xuid, string serviceConfigId, string statName, string socialGroup, string sortOrder, int maxItems, object callback)
        {
            List<string> group = new List<string>(ConsoleUtils.XboxOneHost.Friends);
            group.Add(xuid);
            bool ascending = string.Equals(sortOrder, "ascending", StringComparison.OrdinalIgnoreCase);
            return Request(userId, serviceConfigId, callback, delegate
            {
                List<Entry> members = Entries(statName).Where(e => group.Contains(e.xuid) || group.Contains(e.gamertag)).ToList();
                return Ranked(members, ascending).Take(maxItems).ToList();
            });
        }

        internal static void SetStat(string statName, string xuid, string gamertag, long value)
        {
            List<Entry> all = Load();
            Entry entry = all.FirstOrDefault(e => e.stat == statName && e.xuid == xuid);
            if (entry == null)
            {
                entry = new Entry();
                entry.stat = statName;
                entry.xuid = xuid;
                all.Add(entry);
            }
            entry.gamertag = gamertag;
            entry.value = value;
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, all.Select(e => e.stat + "\t" + e.xuid + "\t" + e.gamertag + "\t" + e.value).ToArray());
        }

        internal static void Define(string leaderboardName, string statName, bool ascending)
        {
            boards[leaderboardName] = new KeyValuePair<string, bool>(statName, ascending);
        }

        internal static void Reset()
        {
            created = false;
            boards.Clear();
        }

        /// <summary>The stat and order of a leaderboard; one not defined ranks the stat of its own name.</summary>
        private static KeyValuePair<string, bool> Board(string leaderboardName)
        {
            KeyValuePair<string, bool> board;
            if (boards.TryGetValue(leaderboardName, out board))
            {
                return board;
            }
            return new KeyValuePair<string, bool>(leaderboardName, ConsoleUtils.XboxOneHost.LeaderboardsAscending);
        }

        private static GetObjectAsyncOp<LeaderboardResults> Request(int userId, string serviceConfigId, object callback, Func<List<LeaderboardResultRow>> query)
        {
            GetObjectAsyncOp<LeaderboardResults> op = new GetObjectAsyncOp<LeaderboardResults>();
            bool ok = created && Users.UsersManager.FindUserById(userId) != null
                && serviceConfigId == ConsoleUtils.XboxOneHost.ServiceConfigId
                && ConsoleUtils.XboxOneHost.OnlineState == ConsoleUtils.XboxOneOnlineState.Online;
            if (ok)
            {
                op.Complete(new LeaderboardResults(query().ToArray()));
            }
            else
            {
                op.Complete(false, NotAvailable);
                UnityPluginLog.PluginLogManager.Write(UnityPluginLog.LogChannels.LogChannelError, "leaderboard request failed for user " + userId);
            }
            Delegate handler = callback as Delegate;
            if (handler != null)
            {
                handler.DynamicInvoke(op);
            }
            return op;
        }

        /// <summary>Best first; equal values share a rank.</summary>
        private static List<LeaderboardResultRow> Ranked(List<Entry> entries, bool ascending)
        {
            List<Entry> sorted = ascending ? entries.OrderBy(e => e.value).ToList() : entries.OrderByDescending(e => e.value).ToList();
            List<LeaderboardResultRow> rows = new List<LeaderboardResultRow>();
            foreach (Entry e in sorted)
            {
                uint rank = (uint)(1 + sorted.Count(o => ascending ? o.value < e.value : o.value > e.value));
                rows.Add(new LeaderboardResultRow(e.gamertag, rank, e.xuid, new object[] { e.value }));
            }
            return rows;
        }

        private static List<Entry> Entries(string statName)
        {
            return Load().Where(e => e.stat == statName).ToList();
        }

        private static List<Entry> Load()
        {
            List<Entry> all = new List<Entry>();
            if (!File.Exists(FilePath))
            {
                return all;
            }
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] parts = line.Split('\t');
                long value;
                if (parts.Length == 4 && long.TryParse(parts[3], out value))
                {
                    Entry e = new Entry();
                    e.stat = parts[0];
                    e.xuid = parts[1];
                    e.gamertag = parts[2];
                    e.value = value;
                    all.Add(e);
                }
            }
            return all;
        }
    }
}
