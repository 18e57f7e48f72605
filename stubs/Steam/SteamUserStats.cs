// Part of the ManagedSteam stand-in: the IStats user stats and achievements. Set values are the client's until
// StoreStats keeps them, under the user's id, in <persistentDataPath>/SteamUserStats.json; a client started later
// (the next run) begins from what was stored. GetStat answers false (0) for a stat never set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace ManagedSteam
{
    internal sealed partial class SteamStats
    {
        public sealed class UserStats
        {
            public List<string> Achievements { get; set; } = new List<string>();
            public Dictionary<string, int> Stats { get; set; } = new Dictionary<string, int>();
        }

        private UserStats current;

        public bool SetAchievement(string name)
        {
            if (!Current.Achievements.Contains(name))
                Current.Achievements.Add(name);
            return true;
        }

        public bool SetStat(string name, int data)
        {
            Current.Stats[name] = data;
            return true;
        }

        public bool GetStat(string name, out int data)
        {
            return Current.Stats.TryGetValue(name, out data);
        }

        public bool StoreStats()
        {
            try
            {
                lock (gate)
                {
                    Dictionary<string, UserStats> users = LoadUsers();
                    users[steam.UserId.ToString()] = Current;
                    string path = UserStatsPath;
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                    File.WriteAllText(path, JsonSerializer.Serialize(users, new JsonSerializerOptions { WriteIndented = true }));
                }
                return true;
            }
            catch (Exception e) when (e is IOException || e is JsonException || e is UnauthorizedAccessException)
            {
                UnityEngine.Debug.LogWarning("Steam stats: store failed: " + e.Message);
                return false;
            }
        }

        /// <summary>What was stored for the user (empty if nothing, or if the file can't be read).</summary>
        internal UserStats Stored()
        {
            try
            {
                UserStats stored;
                lock (gate)
                    return LoadUsers().TryGetValue(steam.UserId.ToString(), out stored) ? stored : new UserStats();
            }
            catch (Exception e) when (e is IOException || e is JsonException || e is UnauthorizedAccessException)
            {
                UnityEngine.Debug.LogWarning("Steam stats: " + e.Message);
                return new UserStats();
            }
        }

        private UserStats Current
        {
            get { return current ?? (current = Stored()); }
        }

        private static string UserStatsPath
        {
            get { return Path.Combine(UnityEngine.Application.persistentDataPath ?? "", "SteamUserStats.json"); }
        }

        private static Dictionary<string, UserStats> LoadUsers()
        {
            string path = UserStatsPath;
            return File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, UserStats>>(File.ReadAllText(path)) : new Dictionary<string, UserStats>();
        }
    }
}
