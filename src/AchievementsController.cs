using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Achievements and stats for the signed-in user. Stats are counted here, written into the save
/// by SaveStatAchievement/SetStat and stored with it by StoreStats; on Standalone Steam's stats
/// take them too and answer them after a restart. Achievements are mapped to the current
/// platform's id through its AchievementMapper and awarded by the platform's service.
/// </summary>
public static class AchievementsController
{
    /// <summary>
    /// -1 until SetAchievementUser; on Xbox One the active user is then the achievement user.
    /// </summary>
    private static int _UserID = -1;
    private static Dictionary<StatName, int> _Stats = new Dictionary<StatName, int>();
    private static Dictionary<AchievementName, Achievement> _UnlockedAchievements = new Dictionary<AchievementName, Achievement>();
    private static bool _HasUnstoredStats;

    /// <summary>
    /// Counts restart from the new user's save.
    /// </summary>
    public static void SetAchievementUser(int userID)
    {
        _UserID = userID;
        _Stats.Clear();
        _UnlockedAchievements.Clear();
        _HasUnstoredStats = false;
        Debug.Log("*AchievementsController* user set: " + userID);
    }

    public static void SetAchievement(AchievementName achievement)
    {
        if (_UnlockedAchievements.ContainsKey(achievement))
        {
            return;
        }

        Achievement unlockedAchievement = new Achievement(achievement, achievement.ToString());
        unlockedAchievement.IDMapping = GetPlatformAchievementID(achievement);
        _UnlockedAchievements.Add(achievement, unlockedAchievement);
        Award(unlockedAchievement);

        Debug.Log("*AchievementsController* achievement unlocked: " + unlockedAchievement.DisplayName + " (platform id " + unlockedAchievement.IDMapping + ", user " + _UserID + ")");
    }

    public static void IncrementStatAchievement(StatName stat)
    {
        _Stats[stat] = GetStat(stat) + 1;
    }

    public static void SaveStatAchievement(StatName stat)
    {
        SaveData saveData = UserSaving.GameSaveData;
        if (saveData == null)
        {
            return;
        }

        int value = GetStat(stat);
        int savedValue;
        if (saveData.Stats.TryGetValue((int)stat, out savedValue) && savedValue == value)
        {
            return;
        }

        saveData.Stats[(int)stat] = value;
        _HasUnstoredStats = true;
        if (SteamStats != null)
        {
            SteamStats.SetStat(stat.ToString(), value);
        }
    }

    public static void SetStat(StatName stat, int value)
    {
        _Stats[stat] = value;
        SaveStatAchievement(stat);
    }

    /// <summary>
    /// Saves only when a stat changed since the last store.
    /// </summary>
    public static void StoreStats()
    {
        if (!_HasUnstoredStats || UserSaving.GameSaveData == null)
        {
            return;
        }

        _HasUnstoredStats = false;
        Debug.Log("*AchievementsController* storing stats for user " + _UserID);
        UserSaving.Save();
        if (SteamStats != null)
        {
            SteamStats.StoreStats();
        }
    }

    /// <summary>
    /// A stat not counted yet starts from Steam's value on Standalone, else from the saved value,
    /// or 0.
    /// </summary>
    private static int GetStat(StatName stat)
    {
        int value;
        if (!_Stats.TryGetValue(stat, out value))
        {
            SaveData saveData = UserSaving.GameSaveData;
            if (SteamStats != null)
            {
                SteamStats.GetStat(stat.ToString(), out value);
            }
            else if (saveData == null || !saveData.Stats.TryGetValue((int)stat, out value))
            {
                value = 0;
            }

            _Stats[stat] = value;
        }

        return value;
    }

    /// <summary>
    /// Steam takes the achievement by its name and stores it at once; a PS4 trophy or an Xbox One
    /// achievement is unlocked by the mapped id. Wii U has none.
    /// </summary>
    private static void Award(Achievement achievement)
    {
        switch (PlatformController.GetCurrentPlatform())
        {
            case CustomRuntimePlatforms.Standalone:
                if (SteamStats != null)
                {
                    SteamStats.SetAchievement(achievement.DisplayName);
                    SteamStats.StoreStats();
                }
                break;
            case CustomRuntimePlatforms.PS4:
                Sony.NP.Trophies.AwardTrophy(achievement.IDMapping);
                break;
            case CustomRuntimePlatforms.XBox:
                Achievements.AchievementsManager.UnlockAchievement(_UserID == -1 ? XboxOnePrep.ActiveUserID : _UserID, achievement.IDMapping);
                break;
        }
    }

    /// <summary>
    /// Steam's stats on Standalone while Steam runs, else null.
    /// </summary>
    private static ManagedSteam.IStats SteamStats
    {
        get
        {
            if (PlatformController.GetCurrentPlatform() != CustomRuntimePlatforms.Standalone || Steamworks.SteamInterface == null)
            {
                return null;
            }

            return Steamworks.SteamInterface.Stats;
        }
    }

    /// <summary>
    /// -1 when the current platform has no id for it.
    /// </summary>
    private static int GetPlatformAchievementID(AchievementName achievement)
    {
        foreach (AchievementMapper mapper in Object.FindObjectsOfType<AchievementMapper>())
        {
            if (!PlatformController.IsItemOnPlatform(mapper.Platform))
            {
                continue;
            }

            foreach (AchievementIDMapping mapping in mapper.AchievementIDs)
            {
                if (mapping.achievement == achievement)
                {
                    return mapping.achievementID;
                }
            }
        }

        return -1;
    }
}
