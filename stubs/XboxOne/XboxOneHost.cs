// Stand-in host API for the Xbox One SDK stand-ins (not part of the SDK): the settings of the simulated
// console (read from environment variables, changeable by the host), users signing in and out, the
// online state, and the stats that the title's leaderboards rank (on a console the service computes
// them from the title's events; here the host sets them, e.g. from EventSent).
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ConsoleUtils
{
    public static class XboxOneHost
    {
        /// <summary>Id of the user signed in at start. XBOX_USER_ID, default 1.</summary>
        public static int UserId;
        /// <summary>Gamertag of that user. XBOX_USER_NAME, default "XboxPlayer".</summary>
        public static string UserName;
        /// <summary>XUID of that user. XBOX_USER_XUID, default 1000000000000000 + id.</summary>
        public static string UserXuid;
        /// <summary>Whether that user is signed in at start. XBOX_SIGNED_IN (0/false = no), default yes.</summary>
        public static bool SignedIn;
        /// <summary>XBOX_ONLINE (0/false = offline), default online. Change it with SetOnlineState.</summary>
        public static XboxOneOnlineState OnlineState;
        /// <summary>The title's primary service configuration id. XBOX_SCID, default all zeros.</summary>
        public static string ServiceConfigId;
        /// <summary>Gamertags (or XUIDs) of the user's friends, the "People" social group. XBOX_FRIENDS, comma-separated.</summary>
        public static List<string> Friends;
        /// <summary>Sort order of leaderboards not defined with DefineLeaderboard. XBOX_LEADERBOARD_ORDER, default ascending.</summary>
        public static bool LeaderboardsAscending;

        /// <summary>Raised with the name and parameters of each event the title sends (DynamicEvent.Send).</summary>
        public static event Action<string, object[]> EventSent;

        static XboxOneHost()
        {
            LoadSettings();
        }

        /// <summary>Settings back to the environment's; users, events and plug-in state back to the start (between tests).</summary>
        public static void Reset()
        {
            LoadSettings();
            EventSent = null;
            Users.UsersManager.Reset(SignedIn, UserId, UserXuid, UserName);
            ConsoleUtilsManager.Reset();
            UnityPluginLog.PluginLogManager.Reset();
            TextSystems.TextSystemsManager.Reset();
            DataPlatform.DataPlatformPlugin.Reset();
            DataPlatform.EventManager.Reset();
            Leaderboards.LeaderboardManager.Reset();
        }

        /// <summary>A user signs in: OnUsersChanged(id, true), OnUserSignIn, OnSignInComplete.</summary>
        public static void SignIn(int id, string gamertag, string xuid)
        {
            Users.UsersManager.SignIn(id, xuid, gamertag);
        }

        /// <summary>A user signs out: OnUserSignOut, OnUsersChanged(id, false).</summary>
        public static void SignOut(int id)
        {
            Users.UsersManager.SignOut(id);
        }

        /// <summary>The console goes online or offline: OnOnlineStateChanged.</summary>
        public static void SetOnlineState(XboxOneOnlineState state)
        {
            OnlineState = state;
            ConsoleUtilsManager.RaiseOnlineStateChanged(state);
        }

        /// <summary>Sets a player's value of a stat (kept in a file under persistentDataPath).</summary>
        public static void SetStat(string statName, string xuid, string gamertag, long value)
        {
            Leaderboards.LeaderboardManager.SetStat(statName, xuid, gamertag, value);
        }

        /// <summary>Defines a global leaderboard over a stat, with its sort order.</summary>
        public static void DefineLeaderboard(string leaderboardName, string statName, bool ascending)
        {
            Leaderboards.LeaderboardManager.Define(leaderboardName, statName, ascending);
        }

        internal static void RaiseEventSent(string name, object[] parameters)
        {
            if (EventSent != null)
            {
                EventSent(name, parameters);
            }
        }

        /// <summary>Runs a plug-in callback on the engine's main thread in a later frame; its exception is logged.</summary>
        internal static void Later(Action action)
        {
            Action logged = delegate
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogException(e);
                }
            };
            Task.Factory.StartNew(logged, CancellationToken.None, TaskCreationOptions.None, UnityEngine.EngineHost.Scheduler);
        }

        private static void LoadSettings()
        {
            int id;
            UserId = int.TryParse(Env("XBOX_USER_ID", "1"), out id) ? id : 1;
            UserName = Env("XBOX_USER_NAME", "XboxPlayer");
            UserXuid = Env("XBOX_USER_XUID", (1000000000000000L + UserId).ToString());
            SignedIn = Flag("XBOX_SIGNED_IN");
            OnlineState = Flag("XBOX_ONLINE") ? XboxOneOnlineState.Online : XboxOneOnlineState.Offline;
            ServiceConfigId = Env("XBOX_SCID", "00000000-0000-0000-0000-000000000000");
            Friends = new List<string>();
            foreach (string name in Env("XBOX_FRIENDS", "").Split(','))
            {
                if (name.Trim().Length > 0)
                {
                    Friends.Add(name.Trim());
                }
            }
            LeaderboardsAscending = Env("XBOX_LEADERBOARD_ORDER", "ascending").ToLowerInvariant() != "descending";
        }

        private static string Env(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        private static bool Flag(string name)
        {
            string value = Env(name, "1").ToLowerInvariant();
            return value != "0" && value != "false" && value != "no";
        }
    }
}
