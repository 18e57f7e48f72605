/*
 * Connects the leaderboard to the platform ranking plugin. Initialize subscribes handlers to the
 * plugin's events. Each query method records the requested level in lastLevelIDChecked, and if any
 * ranking refresh is still running it parks the request in queuedTask instead of starting it. When
 * a completion or error event arrives while a task is queued, that result is discarded and the
 * queued request is reissued at the end of the frame; otherwise ranks become HighScoreData handed
 * to Leaderboard.SetHighScoreData. The personal-rank view takes two steps: own rank first, then a
 * ten-entry list around it.
 */
using Sony.NP;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

public class PSLeaderboard : LeaderboardBase
{

    public static Action AgeRestrictedUserSignIn = null;

    private static HighScoreData[] lastLeaderBoardQueryResult;
    private static int lastLeaderBoardQueryCount;

    /// <summary>
    /// Only one slot exists, so a newer busy request replaces an older queued one.
    /// </summary>
    private PSLeaderboardQueueItem queuedTask = null; //A task that has to wait for a period of time to begin due to leaderboard limitations.
    /// <summary>
    /// Shared by all queries and overwritten even when a request is only queued, so incoming ranks
    /// are labelled with the last requested level.
    /// </summary>
    private int lastLevelIDChecked = 0; // last used levelid for score requests

    public override void Initialize()
    {
        this.RankingDebugLog("Initializing PSLeaderboard");
        // The OnSomeEvent subscriptions only log.
        Ranking.OnCacheRegistered += OnSomeEvent;
        Ranking.OnRegisteredNewBestScore += OnRegisteredNewBestScore;
        Ranking.OnNotBestScore += OnSomeEvent;
        Ranking.OnGotOwnRank += OnRankingGotOwnRank;
        Ranking.OnGotFriendRank += OnRankingGotFriendRank;
        Ranking.OnGotRankList += OnRankingGotRankList;
        Ranking.OnRankingError += OnRankingError;
    }

    public override void GetGlobalTop(string levelSystemName)
    {
        lastLevelIDChecked = ChallengeLevelManager.GetIDFromSystemName(levelSystemName);
        if (this.RefreshBusy())
        {
            queuedTask = new PSLeaderboardQueueItem(LeaderboardViewType.GlobalTop, levelSystemName);
        }
        else
        {
            queuedTask = null;
            // Ranks 1 through 10.
            GetRankingRange(lastLevelIDChecked, 1, 10);
        }
    }

    void GetRankingRange(int levelID, int rankRangeStart, int rankRangeCount)
    {
        this.RankingDebugLog("attempting RefreshRankList on PS Leaderboard for level ID " + lastLevelIDChecked.ToString());
        Ranking.RefreshRankList(levelID, rankRangeStart, rankRangeCount);
    }

    public override void GetGlobalPersonalRank(string levelSystemName)
    {
        lastLevelIDChecked = ChallengeLevelManager.GetIDFromSystemName(levelSystemName);
        this.RankingDebugLog("attempting RefreshOwnRank on PS Leaderboard for level ID " + lastLevelIDChecked.ToString());
        if (this.RefreshBusy())
        {
            this.RankingDebugLog("refresh own rank was busy. Queueing task");
            queuedTask = new PSLeaderboardQueueItem(LeaderboardViewType.GlobalPersonalRank, levelSystemName);
        }
        else
        {
            this.RankingDebugLog("refresh own rank wasn't busy so beginning command.");
            queuedTask = null;
            Ranking.RefreshOwnRank(lastLevelIDChecked);
        }
    }

    public override void GetFriendsRank(string levelSystemName)
    {

        lastLevelIDChecked = ChallengeLevelManager.GetIDFromSystemName(levelSystemName);
        this.RankingDebugLog("attempting RefreshFriendRank on PS Leaderboard for level ID " + lastLevelIDChecked.ToString());
        if (this.RefreshBusy())
        {
            queuedTask = new PSLeaderboardQueueItem(LeaderboardViewType.Friends, levelSystemName);
        }
        else
        {
            queuedTask = null;
            Ranking.RefreshFriendRank(lastLevelIDChecked);
        }
    }

    bool RefreshBusy()
    {
        // Any running refresh kind counts as busy, whatever view is being requested.
        if (Ranking.RefreshFriendRankIsBusy() || Ranking.RefreshOwnRankIsBusy() || Ranking.RefreshRankListIsBusy())
        {
            return true;
        }

        return false;
    }

    public override void SaveScore(HighScoreData myData)
    {

        // Saves made while offline are dropped, not queued.
        if (StarwhalUser.IsOnline())
        {
            int levelID = ChallengeLevelManager.GetIDFromSystemName(myData.LvlSysName);
            // Converts seconds to whole milliseconds; the cast truncates, so 12.3456 becomes
            // 12345.
            ulong timeToSave = (ulong)(myData.LevelTime * 1000f);
            RankingDebugLog("storing leaderboard score of " + timeToSave.ToString() + " + for level " + levelID.ToString());
            global::Sony.NP.Ranking.RegisterScore(levelID, timeToSave, string.Empty);
        }
    }

    public override void SaveScore(float scoreToSave)
    {
        HighScoreData highscoreData = new HighScoreData();
        // Always saved against the current level.
        highscoreData.LvlSysName = ChallengeLevelManager.CurrentLevelInformation.systemName;
        highscoreData.LevelTime = scoreToSave;
        SaveScore(highscoreData);
    }

    public override string GetGhostNameHash(string levelSystemName, ulong? userID = null)
    {
        string userIDHash = "STARWHAL_USERID";

        // Returns the level name plus a fixed suffix; userID is not used, so every user gets the
        // same value for a given level.
        return levelSystemName + userIDHash;
    }

    void OnSomeEvent(Sony.NP.Messages.PluginMessage msg)
    {

        RankingDebugLog("Event: " + msg.type);
    }

    void OnRegisteredNewBestScore(Sony.NP.Messages.PluginMessage msg)
    {
        Sony.NP.Ranking.Rank rank = Ranking.GetOwnRank();

        RankingDebugLog("New best score...");
        RankingDebugLog("rank #: " + rank.rank + ", " + rank.provisional + ", " + rank.onlineId + ", " + rank.score + ", " + rank.comment);
    }

    void LogRank(Sony.NP.Ranking.Rank rank)
    {
        RankingDebugLog("rank #: " + rank.rank + ", " + rank.provisional + ", " + rank.onlineId + ", " + rank.score + ", " + rank.comment);

        if (rank.gameInfoSize > 0)
        {
            int cap = 0;
            string gameInfoText = string.Empty;
            foreach (byte b in rank.gameInfoData)
            {
                gameInfoText += b.ToString() + ", ";
                // The post-increment check breaks once cap was 9, so at most 10 bytes are logged.
                if (cap ++ > 8)
                    break;
            }
            gameInfoText += "...";
            RankingDebugLog("dataSize: " + rank.gameInfoSize + ", data: " + gameInfoText);
        }
    }

    void OnRankingGotOwnRank(Sony.NP.Messages.PluginMessage msg)
    {
        RankingDebugLog("Got Own Rank");
        if (queuedTask != null)
        {
            // The finished result is dropped and the queued request runs instead.
            StartCoroutine(FireQueuedEvent());
            return;
        }

        var rank = Ranking.GetOwnRank();

        RankingDebugLog("Got own rank: " + rank.rank.ToString());
        if (rank.rank > 0)
        {
            // Asks for 10 ranks starting 5 above the player: rank 20 gives 15 to 24, and rank 3
            // clamps to 1 to 10.
            GetRankingRange(lastLevelIDChecked, Mathf.Max(1, rank.rank - 5), 10);
        }
        else
        {
            // Rank 0 means not ranked; passing null still clears the stored highscores and fires
            // waiting callbacks.
            ProcessIncomingRanks(null);
            RankingDebugLog("rank #: Not Ranked, " + rank.onlineId);
        }
    }


    void OnRankingGotFriendRank(Sony.NP.Messages.PluginMessage msg)
    {
        if (queuedTask != null)
        {
            StartCoroutine(FireQueuedEvent());
            return;
        }

        var ranks = Ranking.GetFriendRanks();
        RankingDebugLog("Friend ranks...");
        ProcessIncomingRanks(ranks);
    }

    void OnRankingGotRankList(Sony.NP.Messages.PluginMessage msg)
    {
        if (queuedTask != null)
        {
            StartCoroutine(FireQueuedEvent());
            return;
        }

        Sony.NP.Ranking.Rank[] ranks = Ranking.GetRankList();
        RankingDebugLog("Ranks...");
        RankingDebugLog("Showing " + ranks.Length + " out of " + Ranking.GetRanksCountOnServer());
        ProcessIncomingRanks(ranks);
    }

    void ProcessIncomingRanks(Sony.NP.Ranking.Rank[] ranks)
    {
        if (ranks == null)
        {
            Leaderboard.SetHighScoreData(null);
        }
        else
        {

            // Every entry gets the same level, looked up from lastLevelIDChecked.
            HighScoreData[] highscoreData = new HighScoreData[ranks.Length];
            string lvlSysName = ChallengeLevelManager.GetSystemNameFromID(lastLevelIDChecked);
            for (int i = 0; i < ranks.Length; i++)
            {
                Sony.NP.Ranking.Rank rank = ranks[i];
                LogRank(rank);
                HighScoreData highscore = new HighScoreData();
                // Converts milliseconds back to seconds: 12345 becomes 12.345.
                highscore.LevelTime = (float)rank.score * 0.001f;
                highscore.Ranking = rank.rank;
                // UserID is not filled here and stays 0.
                highscore.Nickname = rank.onlineId;
                RankingDebugLog("checking onlineID:" + highscore.Nickname);
                highscore.LvlSysName = lvlSysName;

                highscoreData[i] = highscore;
            }
            Leaderboard.SetHighScoreData(highscoreData);
        }
    }

    void OnRankingError(Sony.NP.Messages.PluginMessage msg)
    {
        ResultCode code = new ResultCode();
        Ranking.GetLastError(out code);

        // Formats as eight uppercase hex digits, which are compared as text below.
        string error = code.lastErrorSCE.ToString("X8");
        RankingDebugLog(code.className + ": " + code.lastError + ", sce error 0x" + error);
        // A queued task takes precedence even over an error.
        if (queuedTask != null)
        {
            StartCoroutine(FireQueuedEvent());
            return;
        }
        // Only this code reaches the age-restriction callback and an empty result; other errors
        // are only logged.
        if (error == "8055000B")
        {
            RankingDebugLog("age restriction on leaderboard");
            if (AgeRestrictedUserSignIn != null)
            {
                AgeRestrictedUserSignIn();
            }

            ProcessIncomingRanks(null);
        }
    }

    IEnumerator FireQueuedEvent()
    {
        // Reissues after the end of the current frame rather than from inside the plugin event;
        // the reissued call checks busy again and may queue itself once more.
        yield return new WaitForEndOfFrame();

        switch (queuedTask.viewType)
        {
            case LeaderboardViewType.Friends:
                GetFriendsRank(queuedTask.levelSystemName);
                break;
            case LeaderboardViewType.GlobalPersonalRank:
                GetGlobalPersonalRank(queuedTask.levelSystemName);
                break;
            case LeaderboardViewType.GlobalTop:
                GetGlobalTop(queuedTask.levelSystemName);
                break;
            default:
                break;
        }
    }

    void RankingDebugLog(string message)
    {
        Debug.Log("*PSLeaderboard*: " + message);
    }
}

/// <summary>
/// Pairs a view type with a level name so that a busy request can be replayed by FireQueuedEvent.
/// </summary>
public class PSLeaderboardQueueItem
{
    public LeaderboardViewType viewType;
    public string levelSystemName;

    public PSLeaderboardQueueItem(LeaderboardViewType viewType, string levelSystemName)
    {
        this.viewType = viewType;
        this.levelSystemName = levelSystemName;
    }
}
