// Stand-in host API for the Xbox One SDK stand-ins (not part of the SDK): the settings of the simulated
// console (read from environment variables, changeable by the host), users signing in and out, and the
// online state.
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

        static XboxOneHost()
        {
            LoadSettings();
        }

        /// <summary>Settings back to the environment's; users and plug-in state back to the start (between tests).</summary>
        public static void Reset()
        {
            LoadSettings();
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
