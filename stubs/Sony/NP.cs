// Stand-in for Sony's PS4 NP toolkit (Sony.NP): toolkit start-up, connection state, the PSN user and
// its profile, trophies (those awarded kept per user in a file under Application.persistentDataPath).
// Requests and console events are queued and their events raised on the next Main.Update(), the
// per-frame pump the game calls. The account comes from Sony.PS4Host's settings.
using System.Collections.Generic;
using System.IO;

namespace Sony.NP
{
    public enum ErrorCode
    {
        NP_OK = 0,
        NP_ERR_NOT_INITIALIZED,
        NP_ERR_NOT_SIGNED_IN,
        NP_ERR_NOT_CONNECTED,
        NP_ERR_BUSY,
        NP_ERR_FAILED
    }

    public struct ResultCode
    {
        public string className;
        public ErrorCode lastError;
        public int lastErrorSCE;

        internal ResultCode(string className, ErrorCode lastError, int lastErrorSCE)
        {
            this.className = className;
            this.lastError = lastError;
            this.lastErrorSCE = lastErrorSCE;
        }
    }

    public class Messages
    {
        public enum MessageType
        {
            Log,
            LogWarning,
            LogError,
            NPInitialized,
            ConnectionUp,
            ConnectionDown,
            SignedIn,
            SignedOut,
            SignInError,
            GotUserProfile,
            RankingNewBestScore,
            RankingNotBestScore,
            RankingGotOwnRank,
            RankingGotFriendRank,
            RankingGotRankList,
            RankingError
        }

        public class PluginMessage
        {
            public MessageType type;
            private readonly string text;

            public PluginMessage(MessageType type, string text)
            {
                this.type = type;
                this.text = text;
            }

            public string Text { get { return text; } }
        }

        public delegate void EventHandler(PluginMessage msg);
    }

    public static class Main
    {
        public const int kNpToolkitCreate_CacheTrophyIcons = 1;

        public static event Messages.EventHandler OnNPInitialized;
        public static event Messages.EventHandler OnLog;
        public static event Messages.EventHandler OnLogWarning;
        public static event Messages.EventHandler OnLogError;

        private static readonly Queue<global::System.Action> pending = new Queue<global::System.Action>();

        internal static bool Initialized { get; private set; }

        public static void Initialize(int createFlags)
        {
            if (Initialized)
            {
                Post(Messages.MessageType.LogWarning, "NP toolkit already initialized");
                return;
            }
            Initialized = true;
            Post(Messages.MessageType.Log, "NP toolkit initialized, flags " + createFlags);
            Post(Messages.MessageType.NPInitialized, "NP toolkit initialized");
            if (PS4Host.Online)
            {
                Post(Messages.MessageType.ConnectionUp, "connection up");
            }
        }

        /// <summary>Raises the events of everything that happened since the last call.</summary>
        public static void Update()
        {
            int count = pending.Count;
            for (int i = 0; i < count; i++)
            {
                pending.Dequeue()();
            }
        }

        internal static void Reset()
        {
            Initialized = false;
            pending.Clear();
            OnNPInitialized = null;
            OnLog = OnLogWarning = OnLogError = null;
            System.ResetState();
            User.ResetState();
            Ranking.ResetState();
        }

        internal static void Enqueue(global::System.Action action)
        {
            pending.Enqueue(action);
        }

        /// <summary>Queues a message for the event of its type.</summary>
        internal static void Post(Messages.MessageType type, string text)
        {
            Enqueue(delegate { Raise(type, text); });
        }

        private static void Raise(Messages.MessageType type, string text)
        {
            Messages.EventHandler handler = null;
            switch (type)
            {
                case Messages.MessageType.Log: handler = OnLog; break;
                case Messages.MessageType.LogWarning: handler = OnLogWarning; break;
                case Messages.MessageType.LogError: handler = OnLogError; break;
                case Messages.MessageType.NPInitialized: handler = OnNPInitialized; break;
                default: handler = System.HandlerFor(type) ?? User.HandlerFor(type); break;
            }
            if (handler != null)
            {
                handler(new Messages.PluginMessage(type, text));
            }
        }
    }

    public static class System
    {
        public enum EnumConnectionStatus
        {
            Disconnected,
            Connected
        }

        public struct NetInfoBasic
        {
            public EnumConnectionStatus connectionStatus;
        }

        public static event Messages.EventHandler OnConnectionUp;
        public static event Messages.EventHandler OnConnectionDown;
        // The game subscribes to these; nothing here raises them (no system resume, messages, store or net-info requests).
#pragma warning disable CS0414
        public static event Messages.EventHandler OnSysResume;
        public static event Messages.EventHandler OnSysNpMessageArrived;
        public static event Messages.EventHandler OnSysStorePurchase;
        public static event Messages.EventHandler OnSysStoreRedemption;
        public static event Messages.EventHandler OnSysEvent;
        public static event Messages.EventHandler OnGotNetInfo;
        public static event Messages.EventHandler OnNetInfoError;
#pragma warning restore CS0414

        public static bool IsConnected { get { return Main.Initialized && PS4Host.Online; } }

        public static NetInfoBasic GetNetInfo()
        {
            NetInfoBasic info = new NetInfoBasic();
            info.connectionStatus = IsConnected ? EnumConnectionStatus.Connected : EnumConnectionStatus.Disconnected;
            return info;
        }

        internal static void RaiseConnection(bool up)
        {
            if (Main.Initialized)
            {
                Main.Post(up ? Messages.MessageType.ConnectionUp : Messages.MessageType.ConnectionDown, up ? "connection up" : "connection down");
            }
        }

        internal static Messages.EventHandler HandlerFor(Messages.MessageType type)
        {
            if (type == Messages.MessageType.ConnectionUp) return OnConnectionUp;
            if (type == Messages.MessageType.ConnectionDown) return OnConnectionDown;
            return null;
        }

        internal static void ResetState()
        {
            OnConnectionUp = OnConnectionDown = OnSysResume = OnSysNpMessageArrived = null;
            OnSysStorePurchase = OnSysStoreRedemption = OnSysEvent = OnGotNetInfo = OnNetInfoError = null;
        }
    }

    public static class User
    {
        public class UserProfile
        {
            public string onlineID;
            public int userId;
        }

        public static event Messages.EventHandler OnSignedIn;
        public static event Messages.EventHandler OnSignedOut;
        public static event Messages.EventHandler OnSignInError;
        public static event Messages.EventHandler OnGotUserProfile;

        private static ResultCode lastSignInError;
        private static ResultCode lastProfileError;
        private static UserProfile cachedProfile;

        public static bool IsSignedIn { get { return Main.Initialized && PS4Host.SignedIn && PS4Host.Online; } }

        public static bool IsUserProfileBusy { get; private set; }

        public static ErrorCode SignIn()
        {
            if (!Main.Initialized)
            {
                return ErrorCode.NP_ERR_NOT_INITIALIZED;
            }
            if (IsSignedIn)
            {
                Main.Post(Messages.MessageType.SignedIn, "signed in as " + PS4Host.UserName);
            }
            else
            {
                ErrorCode code = PS4Host.Online ? ErrorCode.NP_ERR_NOT_SIGNED_IN : ErrorCode.NP_ERR_NOT_CONNECTED;
                lastSignInError = new ResultCode("User", code, PS4Host.Online ? unchecked((int)0x80550006) : unchecked((int)0x80550005));
                Main.Post(Messages.MessageType.SignInError, "sign-in failed: " + code);
            }
            return ErrorCode.NP_OK;
        }

        public static ErrorCode RequestUserProfile()
        {
            if (!IsSignedIn)
            {
                lastProfileError = new ResultCode("User", ErrorCode.NP_ERR_NOT_SIGNED_IN, unchecked((int)0x80550006));
                return ErrorCode.NP_ERR_NOT_SIGNED_IN;
            }
            if (IsUserProfileBusy)
            {
                return ErrorCode.NP_ERR_BUSY;
            }
            IsUserProfileBusy = true;
            Main.Enqueue(delegate
            {
                cachedProfile = new UserProfile();
                cachedProfile.onlineID = PS4Host.UserName;
                cachedProfile.userId = PS4Host.UserId;
                IsUserProfileBusy = false;
                if (OnGotUserProfile != null)
                {
                    OnGotUserProfile(new Messages.PluginMessage(Messages.MessageType.GotUserProfile, "profile of " + cachedProfile.onlineID));
                }
            });
            return ErrorCode.NP_OK;
        }

        /// <summary>The profile the last RequestUserProfile fetched, or null.</summary>
        public static UserProfile GetCachedUserProfile()
        {
            return cachedProfile;
        }

        public static ErrorCode GetLastSignInError(out ResultCode result)
        {
            result = lastSignInError;
            return ErrorCode.NP_OK;
        }

        public static ErrorCode GetLastUserProfileError(out ResultCode result)
        {
            result = lastProfileError;
            return ErrorCode.NP_OK;
        }

        /// <summary>2 when the user with this id is signed in to PSN, 1 otherwise.</summary>
        public static int GetUserSigninStatus(int userId, out byte[] data)
        {
            data = new byte[0];
            return userId == PS4Host.UserId && IsSignedIn ? 2 : 1;
        }

        internal static void RaiseSignedOut()
        {
            cachedProfile = null;
            if (Main.Initialized)
            {
                Main.Post(Messages.MessageType.SignedOut, "signed out");
            }
        }

        internal static Messages.EventHandler HandlerFor(Messages.MessageType type)
        {
            if (type == Messages.MessageType.SignedIn) return OnSignedIn;
            if (type == Messages.MessageType.SignedOut) return OnSignedOut;
            if (type == Messages.MessageType.SignInError) return OnSignInError;
            return null;
        }

        internal static void ResetState()
        {
            OnSignedIn = OnSignedOut = OnSignInError = OnGotUserProfile = null;
            lastSignInError = lastProfileError = new ResultCode();
            cachedProfile = null;
            IsUserProfileBusy = false;
        }
    }

    public static class Trophies
    {
        public static bool TrophiesAreAvailable { get { return Main.Initialized; } }

        public static ErrorCode RequestTrophyInfo()
        {
            if (!Main.Initialized)
            {
                return ErrorCode.NP_ERR_NOT_INITIALIZED;
            }
            Main.Post(Messages.MessageType.Log, "trophy info ready");
            return ErrorCode.NP_OK;
        }

        /// <summary>Unlocks the trophy for the user; one unlocked already stays as it is.</summary>
        public static ErrorCode AwardTrophy(int trophyId)
        {
            if (!Main.Initialized)
            {
                return ErrorCode.NP_ERR_NOT_INITIALIZED;
            }
            if (!Awarded().Contains(trophyId))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.AppendAllText(FilePath, PS4Host.UserId + "\t" + trophyId + "\n");
            }
            Main.Post(Messages.MessageType.Log, "trophy " + trophyId + " awarded");
            return ErrorCode.NP_OK;
        }

        /// <summary>The trophies awarded to the user, in the order awarded.</summary>
        internal static List<int> Awarded()
        {
            List<int> ids = new List<int>();
            foreach (string line in File.Exists(FilePath) ? File.ReadAllLines(FilePath) : new string[0])
            {
                string[] parts = line.Split('\t');
                int id;
                if (parts.Length == 2 && parts[0] == PS4Host.UserId.ToString() && int.TryParse(parts[1], out id))
                {
                    ids.Add(id);
                }
            }
            return ids;
        }

        private static string FilePath
        {
            get { return Path.Combine(UnityEngine.Application.persistentDataPath, "psn-trophies.txt"); }
        }
    }
}
