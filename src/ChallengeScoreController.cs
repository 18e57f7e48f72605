using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Best challenge time per level in seconds, handed over from the save on load and written back
/// into UserSaving.GameSaveData; a negative time marks a level without a time. Also holds the
/// time of the run in progress.
/// </summary>
public class ChallengeScoreController : SingletonBase<ChallengeScoreController>
{
    private Dictionary<int, float> _LevelTimes = new Dictionary<int, float>();
    private Dictionary<int, float> _ThisRunTimes = new Dictionary<int, float>();

    /// <summary>
    /// Saved milliseconds are divided rather than multiplied by 0.001, so 27500 reads back as
    /// exactly 27.5 and an equal run does not count as better.
    /// </summary>
    public void SetTimes(SaveData data)
    {
        _LevelTimes = new Dictionary<int, float>();
        foreach (KeyValuePair<int, int> pair in data.HighScores)
        {
            _LevelTimes.Add(pair.Key, pair.Value / 1000f);
        }
    }

    public float? GetLevelScore(int levelID)
    {
        float time;
        if (_LevelTimes.TryGetValue(levelID, out time) && time >= 0f)
        {
            return time;
        }

        return null;
    }

    public float? GetCurrentLevelScore()
    {
        return GetLevelScore(ChallengeLevelManager.GetCurrentLevelID());
    }

    /// <summary>
    /// The time goes into the save in milliseconds, rounded as the screens show it, with the level's current version.
    /// </summary>
    public void SetLevelScore(int levelID, float timeInSeconds, bool save)
    {
        _LevelTimes[levelID] = timeInSeconds;
        WriteLevelScore(levelID, timeInSeconds);

        if (save)
        {
            UserSaving.Save();
        }
    }

    public void SaveCurrentLevelRunTime(float time)
    {
        _ThisRunTimes[ChallengeLevelManager.GetCurrentLevelID()] = time;
    }

    public float GetThisRunTotalSecondsInFloat()
    {
        return _ThisRunTimes.Values.Sum();
    }

    public void ClearThisChallengeRun()
    {
        _ThisRunTimes.Clear();
    }

    /// <summary>
    /// Each level with a time counts once, for the best medal its time earns.
    /// </summary>
    public MedalCount CountMedals()
    {
        MedalCount medalCount = new MedalCount();

        foreach (ChallengeLevelStoredData level in ChallengeLevelManager.GetAllLevels())
        {
            switch (level.medalTimes.GetMedalType(GetLevelScore(level.id)))
            {
                case MedalType.bronze:
                    medalCount.Bronze++;
                    break;
                case MedalType.silver:
                    medalCount.Silver++;
                    break;
                case MedalType.gold:
                    medalCount.Gold++;
                    break;
                case MedalType.platinum:
                    medalCount.Platinum++;
                    break;
            }
        }

        return medalCount;
    }

    public void StoreGhostRecord(GhostPlayerManager ghostPlayerManager, float timeInSeconds)
    {
        Debug.Log("*ChallengeScoreController* storing the ghost of a " + timeInSeconds + "s run on level " + ChallengeLevelManager.GetCurrentLevelID());
        ghostPlayerManager.WriteReplay();
    }

    /// <summary>
    /// A best time set on another version of its level no longer counts: it is cleared with the
    /// level's own ghost, and the save is written if anything changed.
    /// </summary>
    public void CheckSaveVersions()
    {
        SaveData saveData = UserSaving.GameSaveData;
        if (saveData == null)
        {
            return;
        }

        bool hasChanged = false;
        foreach (ChallengeLevelStoredData level in ChallengeLevelManager.GetAllLevels())
        {
            int savedVersion;
            if (!GetLevelScore(level.id).HasValue
                || !saveData.LevelVersions.TryGetValue(level.id, out savedVersion)
                || savedVersion == level.version)
            {
                continue;
            }

            Debug.Log("*ChallengeScoreController* level " + level.systemName + " changed from version " + savedVersion + " to " + level.version + ", clearing its best time");
            _LevelTimes[level.id] = -1f;
            WriteLevelScore(level.id, -1f);
            saveData.Ghosts.RemoveAll(ghost => ghost.levelID == level.id && ghost.ghostType == GhostType.Me);
            hasChanged = true;
        }

        if (hasChanged)
        {
            UserSaving.Save();
        }
    }

    /// <summary>
    /// SystemSaving writes LevelVersions by position and reads them back against the HighScores
    /// keys, so both dictionaries keep the same keys in the same order.
    /// </summary>
    private void WriteLevelScore(int levelID, float timeInSeconds)
    {
        SaveData saveData = UserSaving.GameSaveData;
        if (saveData == null)
        {
            return;
        }

        saveData.HighScores[levelID] = (int)System.Math.Round(timeInSeconds * 1000d);
        saveData.LevelVersions[levelID] = ChallengeLevelManager.GetLevelFromID(levelID).version;

        if (!saveData.LevelVersions.Keys.SequenceEqual(saveData.HighScores.Keys))
        {
            Dictionary<int, int> levelVersions = new Dictionary<int, int>();
            foreach (int id in saveData.HighScores.Keys)
            {
                int version;
                saveData.LevelVersions.TryGetValue(id, out version);
                levelVersions.Add(id, version);
            }

            saveData.LevelVersions = levelVersions;
        }
    }
}
