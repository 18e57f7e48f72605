// Stand-in for the Xbox One users plug-in (Users): the signed-in users of the console. The first user
// comes from ConsoleUtils.XboxOneHost's settings; the host signs users in and out, which raises the events.
using System.Collections.Generic;

namespace Users
{
    public delegate void UserSignInHandler(int id);
    public delegate void UserSignOutHandler(int id);
    public delegate void SignInCompleteHandler(int resultType, int userId);
    public delegate void UsersChangedHandler(int id, bool wasAdded);

    public class User
    {
        private readonly int id;
        private readonly string uid;
        private readonly string name;

        internal User(int id, string uid, string name)
        {
            this.id = id;
            this.uid = uid;
            this.name = name;
        }

        public int Id { get { return id; } }
        /// <summary>The user's Xbox user id (XUID).</summary>
        public string UID { get { return uid; } }
        public string GameDisplayName { get { return name; } }
        /// <summary>The user's gamertag.</summary>
        public string OnlineID { get { return name; } }
    }

    public static class UsersManager
    {
        public static event UserSignInHandler OnUserSignIn;
        public static event UserSignOutHandler OnUserSignOut;
        public static event SignInCompleteHandler OnSignInComplete;
        public static event UsersChangedHandler OnUsersChanged;

        private static readonly List<User> users = new List<User>();

        static UsersManager()
        {
            if (ConsoleUtils.XboxOneHost.SignedIn)
            {
                users.Add(new User(ConsoleUtils.XboxOneHost.UserId, ConsoleUtils.XboxOneHost.UserXuid, ConsoleUtils.XboxOneHost.UserName));
            }
        }

        public static void Create(int flags)
        {
            UnityPluginLog.PluginLogManager.Write(UnityPluginLog.LogChannels.LogChannelInfo, "UsersManager created, " + users.Count + " user(s) signed in");
        }

        public static bool IsSomeoneSignedIn { get { return users.Count > 0; } }

        public static List<User> Users { get { return users; } }

        /// <summary>The signed-in user with this id, or null.</summary>
        public static User FindUserById(int id)
        {
            return users.Find(u => u.Id == id);
        }

        internal static void SignIn(int id, string uid, string name)
        {
            if (FindUserById(id) != null)
            {
                return;
            }
            users.Add(new User(id, uid, name));
            if (OnUsersChanged != null) OnUsersChanged(id, true);
            if (OnUserSignIn != null) OnUserSignIn(id);
            if (OnSignInComplete != null) OnSignInComplete(0, id);
        }

        internal static void SignOut(int id)
        {
            if (users.RemoveAll(u => u.Id == id) == 0)
            {
                return;
            }
            if (OnUserSignOut != null) OnUserSignOut(id);
            if (OnUsersChanged != null) OnUsersChanged(id, false);
        }

        internal static void Reset(bool signedIn, int id, string uid, string name)
        {
            OnUserSignIn = null;
            OnUserSignOut = null;
            OnSignInComplete = null;
            OnUsersChanged = null;
            users.Clear();
            if (signedIn)
            {
                users.Add(new User(id, uid, name));
            }
        }
    }
}
