// Stand-in host API for the PS4 SDK stand-ins (not part of Sony's SDK): the settings of the simulated
// console account and of the title on the server (read from environment variables, changeable by the
// host), the events a console would raise on its own (sign-out, connection lost), the trophies awarded.
using System;
using System.Collections.Generic;

namespace Sony
{
    public static class PS4Host
    {
        /// <summary>Online id (name) of the signed-in user. PSN_USER_NAME, default "PS4Player".</summary>
        public static string UserName;
        /// <summary>User id of the signed-in user. PSN_USER_ID, default 1.</summary>
        public static int UserId;
        /// <summary>Whether the account is signed in to PSN. PSN_SIGNED_IN (0/false = no), default yes.</summary>
        public static bool SignedIn;
        /// <summary>Whether the console is connected. PSN_ONLINE (0/false = no), default yes.</summary>
        public static bool Online;
        /// <summary>Online ids of the user's friends. PSN_FRIENDS, comma-separated, default none.</summary>
        public static List<string> Friends;
        /// <summary>Ranking boards' sort order: lower scores rank first. PSN_RANKING_ORDER=descending turns it round.</summary>
        public static bool RankingLowerIsBetter;
        /// <summary>The account is under the title's age limit: the ranking server refuses it (8055000B). PSN_UNDER_AGE, default no.</summary>
        public static bool UnderAge;
        /// <summary>The server has a newer patch of the title: it refuses ranking requests until it is installed (8055000F). PSN_PATCH_AVAILABLE, default no.</summary>
        public static bool PatchAvailable;

        static PS4Host()
        {
            LoadSettings();
        }

        /// <summary>Settings back to the environment's and the toolkits back to uninitialised (between tests).</summary>
        public static void Reset()
        {
            LoadSettings();
            NP.Main.Reset();
            PS4.SavedGame.Main.Reset();
        }

        private static void LoadSettings()
        {
            UserName = Env("PSN_USER_NAME", "PS4Player");
            int id;
            UserId = int.TryParse(Env("PSN_USER_ID", "1"), out id) ? id : 1;
            SignedIn = Flag("PSN_SIGNED_IN");
            Online = Flag("PSN_ONLINE");
            Friends = new List<string>();
            foreach (string name in Env("PSN_FRIENDS", "").Split(','))
            {
                if (name.Trim().Length > 0)
                {
                    Friends.Add(name.Trim());
                }
            }
            RankingLowerIsBetter = Env("PSN_RANKING_ORDER", "ascending").ToLowerInvariant() != "descending";
            UnderAge = Flag("PSN_UNDER_AGE", "0");
            PatchAvailable = Flag("PSN_PATCH_AVAILABLE", "0");
        }

        /// <summary>The trophies awarded to the user (NP.Trophies.AwardTrophy), in the order awarded.</summary>
        public static List<int> AwardedTrophies()
        {
            return NP.Trophies.Awarded();
        }

        /// <summary>The user signs in (OnSignedIn on the next NP update if the toolkit is up).</summary>
        public static void SignIn()
        {
            SignedIn = true;
            NP.User.SignIn();
        }

        /// <summary>The user signs out of PSN (OnSignedOut on the next NP update).</summary>
        public static void SignOut()
        {
            SignedIn = false;
            NP.User.RaiseSignedOut();
        }

        /// <summary>The network goes up or down (OnConnectionUp/OnConnectionDown on the next NP update).</summary>
        public static void SetConnection(bool up)
        {
            Online = up;
            NP.System.RaiseConnection(up);
        }

        private static string Env(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        private static bool Flag(string name, string fallback = "1")
        {
            string value = Env(name, fallback).ToLowerInvariant();
            return value != "0" && value != "false" && value != "no";
        }
    }
}
