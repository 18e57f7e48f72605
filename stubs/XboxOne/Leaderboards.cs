// Stand-in for the Xbox One leaderboards plug-in (Leaderboards.LeaderboardManager) and the Xbox Live side
// behind it, as the title's service configuration sets it up: the title's events become stats, kept locally
// in a file under Application.persistentDataPath, and the title's leaderboards over them (global, skip to a
// user, the user's social group) are ranked here. A request fails before Create, for a user not signed in,
// with another service config id, or while offline; it completes at once.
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

        /// <summary>
        /// The title's leaderboards: the one at index N - 1 ranks the stat of level N, ChallengeModeStat.LevelID.N,
        /// lowest time first.
        /// </summary>
        private static readonly string[] levelBoards =
        {
            "EZEZ", "FullThrottle", "Escalation", "SpinCycle", "SlippinSlide", "StreamSailor", "DangerZone", "SludgeSewer",
            "TorchingTunnel", "Hustlin", "LavaLoop", "HotHallway", "IceAndFire", "CarefulClimb", "Gauntlet", "Centrifuge",
            "Crossroads", "Pitfall", "Wave", "Liftoff", "Sharp", "BigBouncyStairs", "Rebound", "SoMany",
            "Windmill", "Gyroscope", "Tegrat", "Scorch", "Turtle", "RenameItLater", "EasyDoesIt", "Factory"
        };

        private static bool created;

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
            string stat = BoardStat(leaderboardName);
            return Request(userId, serviceConfigId, callback, delegate { return Ranked(Entries(stat), true); });
        }

        /// <summary>A page of maxItems rows around the user with this XUID; no rows when the user has no score.</summary>
        public static GetObjectAsyncOp<LeaderboardResults> GetLeaderboardWithSkipToUserAsync(int userId, string serviceConfigId, string leaderboardName, string skipToXuid, int maxItems, object callback)
        {
            string stat = BoardStat(leaderboardName);
            return Request(userId, serviceConfigId, callback, delegate
            {
                List<LeaderboardResultRow> rows = Ranked(Entries(stat), true);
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

        /// <summary>
        /// The title's stat rule: FinishedChallengeLevel (user XUID, session, level id, time in ms) keeps the user's
        /// lowest time on the level in the stat ChallengeModeStat.LevelID.N; other events make no stat.
        /// </summary>
        internal static void EventSent(string name, object[] parameters)
        {
            if (name != "FinishedChallengeLevel")
            {
                return;
            }
            string xuid = (string)parameters[0];
            string statName = "ChallengeModeStat.LevelID." + parameters[2];
            long value = Convert.ToInt64(parameters[3]);
            List<Entry> all = Load();
            Entry entry = all.FirstOrDefault(e => e.stat == statName && e.xuid == xuid);
            if (entry != null && entry.value <= value)
            {
                return;
            }
            if (entry == null)
            {
                entry = new Entry();
                entry.stat = statName;
                entry.xuid = xuid;
                all.Add(entry);
            }
            Users.User user = Users.UsersManager.Users.Find(u => u.UID == xuid);
            entry.gamertag = user == null ? xuid : user.GameDisplayName;
            entry.value = value;
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, all.Select(e => e.stat + "\t" + e.xuid + "\t" + e.gamertag + "\t" + e.value).ToArray());
        }

        internal static void Reset()
        {
            created = false;
        }

        /// <summary>The stat a leaderboard of the title ranks; null (no rows) for a name the title has no leaderboard of.</summary>
        private static string BoardStat(string leaderboardName)
        {
            int index = Array.IndexOf(levelBoards, leaderboardName);
            return index < 0 ? null : "ChallengeModeStat.LevelID." + (index + 1);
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
