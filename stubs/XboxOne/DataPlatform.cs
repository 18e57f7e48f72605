// Stand-in for the Xbox One data-platform plug-in (DataPlatform): title events (logged, and made into stats
// by Leaderboards.LeaderboardManager as the title's stat rules do), rich presence (logged, completing on a
// later frame), and the leaderboard result types that Leaderboards.LeaderboardManager fills.
using System;
using System.Collections.Generic;
using UnityAOT;

namespace DataPlatform
{
    public delegate void PresenceSetAsyncHandler(AsyncStatus status, ActionAsyncOp op);

    public static class DataPlatformPlugin
    {
        internal static bool Initialized { get; private set; }

        public static void InitializePlugin(int flags)
        {
            Initialized = true;
            UnityPluginLog.PluginLogManager.Write(UnityPluginLog.LogChannels.LogChannelInfo, "data platform initialized, flags " + flags);
        }

        internal static void Reset()
        {
            Initialized = false;
        }
    }

    public static class EventManager
    {
        private static string manifest;

        /// <summary>Starts event sending with the title's event manifest.</summary>
        public static void Create(string manifestPath)
        {
            manifest = manifestPath;
        }

        internal static bool Created { get { return manifest != null; } }

        internal static void Reset()
        {
            manifest = null;
        }
    }

    public class DynamicEvent
    {
        private readonly string name;
        private readonly List<object> parameters = new List<object>();

        public DynamicEvent(string name)
        {
            this.name = name;
        }

        public void AddParamUnicodeString(string value) { parameters.Add(value); }
        public void AddParamGUID(Guid value) { parameters.Add(value); }
        public void AddParamUInt32(uint value) { parameters.Add(value); }

        public void Send()
        {
            if (!EventManager.Created)
            {
                UnityPluginLog.PluginLogManager.Write(UnityPluginLog.LogChannels.LogChannelError, "event " + name + " sent before EventManager.Create");
                return;
            }
            UnityEngine.Debug.Log("*Xbox event* " + name + "(" + string.Join(", ", parameters) + ")");
            Leaderboards.LeaderboardManager.EventSent(name, parameters.ToArray());
        }
    }

    public class PresenceData
    {
        internal string serviceConfigId;
        internal string presenceId;
        internal string[] tokenIds;
    }

    public static class PresenceService
    {
        /// <summary>Result code of a presence request before InitializePlugin, for a user not signed in, or while offline.</summary>
        private const int NotAvailable = unchecked((int)0x80070490);

        public static PresenceData CreatePresenceData(string serviceConfigId, string presenceId, string[] tokenIds)
        {
            PresenceData data = new PresenceData();
            data.serviceConfigId = serviceConfigId;
            data.presenceId = presenceId;
            data.tokenIds = tokenIds ?? new string[0];
            return data;
        }

        /// <summary>Sets the user's rich presence; the callback and OnPresenceSet follow on a later frame.</summary>
        public static void SetPresenceAsync(int userId, bool isUserActive, PresenceData data, PresenceSetAsyncHandler callback)
        {
            ActionAsyncOp op = new ActionAsyncOp();
            ConsoleUtils.XboxOneHost.Later(delegate
            {
                Users.User user = Users.UsersManager.FindUserById(userId);
                bool ok = DataPlatformPlugin.Initialized && user != null && ConsoleUtils.XboxOneHost.OnlineState == ConsoleUtils.XboxOneOnlineState.Online;
                if (ok)
                {
                    UnityEngine.Debug.Log("*Xbox presence* " + user.GameDisplayName + (isUserActive ? " (active): " : ": ") + data.presenceId);
                }
                else
                {
                    UnityPluginLog.PluginLogManager.Write(UnityPluginLog.LogChannels.LogChannelError, "presence not set for user " + userId);
                }
                op.Complete(ok, ok ? 0 : NotAvailable);
                TextSystems.TextSystemsManager.RaisePresenceSet(ok, op.Result);
                if (callback != null)
                {
                    callback(ok ? AsyncStatus.Completed : AsyncStatus.Error, op);
                }
            });
        }
    }

    public class LeaderboardResultRow
    {
        private readonly string gamertag;
        private readonly uint rank;
        private readonly object[] values;

        internal LeaderboardResultRow(string gamertag, uint rank, string xuid, object[] values)
        {
            this.gamertag = gamertag;
            this.rank = rank;
            Xuid = xuid;
            this.values = values;
        }

        internal string Xuid { get; private set; }

        public string Gamertag { get { return gamertag; } }
        public uint Rank { get { return rank; } }
        /// <summary>The row's column values; column 0 is the leaderboard's stat.</summary>
        public object this[int column] { get { return values[column]; } }
    }

    public class LeaderboardResults
    {
        private readonly LeaderboardResultRow[] rows;

        internal LeaderboardResults(LeaderboardResultRow[] rows)
        {
            this.rows = rows;
        }

        public LeaderboardResultRow[] Rows { get { return rows; } }
    }
}
