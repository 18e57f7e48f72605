// Stand-in for the Xbox One achievements plug-in (Achievements): a title achievement unlocked for a signed-in
// user, kept by the user's XUID in <persistentDataPath>/xbox-achievements.txt. An unlock for a user who is not
// signed in fails, with an error in the plug-in log. Host-facing: Unlocked(userId).
using System.Collections.Generic;
using System.IO;

namespace Achievements
{
    public static class AchievementsManager
    {
        public static void UnlockAchievement(int userId, int achievementId)
        {
            Users.User user = Users.UsersManager.FindUserById(userId);
            if (user == null)
            {
                UnityPluginLog.PluginLogManager.Write(UnityPluginLog.LogChannels.LogChannelError, "UnlockAchievement " + achievementId + ": user " + userId + " is not signed in");
                return;
            }
            if (!Unlocked(userId).Contains(achievementId))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.AppendAllText(FilePath, user.UID + "\t" + achievementId + "\n");
            }
        }

        /// <summary>The achievements the signed-in user with this id has unlocked, in the order unlocked.</summary>
        public static List<int> Unlocked(int userId)
        {
            List<int> ids = new List<int>();
            Users.User user = Users.UsersManager.FindUserById(userId);
            foreach (string line in user != null && File.Exists(FilePath) ? File.ReadAllLines(FilePath) : new string[0])
            {
                string[] parts = line.Split('\t');
                int id;
                if (parts.Length == 2 && parts[0] == user.UID && int.TryParse(parts[1], out id))
                {
                    ids.Add(id);
                }
            }
            return ids;
        }

        private static string FilePath
        {
            get { return Path.Combine(UnityEngine.Application.persistentDataPath, "xbox-achievements.txt"); }
        }
    }
}
