using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Abstracts the grabbing of scores from different online network locations.
/// </summary>
public static class Leaderboard
{
    /// <summary>
    /// Null until Initialize receives a leaderboard; every call below turns into a no-op while it
    /// is null.
    /// </summary>
    private static LeaderboardBase _Leaderboard;
    private static List<HighScoreData> _Highscores = new List<HighScoreData>();

    private static Action _HighscoresRecievedAction = null;

    public static HighScoreData[] Highscores
    {
        // Returns a copy, so callers can't change the stored list and each access allocates a new
        // array.
        get { return _Highscores.ToArray(); }
    }

    /// <summary>
    /// Passing null disconnects the layer; Initialize on the backend runs only for a non-null one.
    /// </summary>
    public static void Initialize(LeaderboardBase leaderboard)
    {
        _Leaderboard = leaderboard;
        if (_Leaderboard != null)
        {
            _Leaderboard.Initialize();
        }
    }

    public static void SetLeaderboardUser(int userID)
    {
        Debug.Log("attempting to set leaderboard user");
        // Unlike the other calls, this one has no IsConnected check and fails if no leaderboard
        // was set.
        _Leaderboard.SetLeaderboardUser(userID);
    }

    public static void GetGlobalTop(string levelSystemName)
    {
        if (!IsConnected())
        {
            return;
        }
        _Leaderboard.GetGlobalTop(levelSystemName);
    }

    public static void GetGlobalRanking(string levelSystemName)
    {
        if (!IsConnected())
        {
            return;
        }
        _Leaderboard.GetGlobalPersonalRank(levelSystemName);
    }

    public static void GetFriendsRank(string levelSystemName)
    {

        if (!IsConnected())
        {
            return;
        }
        _Leaderboard.GetFriendsRank(levelSystemName);
    }

    public static void SaveScore(HighScoreData myData)
    {
        
        if (!IsConnected())
        {
            return;
        }
        _Leaderboard.SaveScore(myData);

    }

    public static void SaveScore(float scoreToSave)
    {

        if (!IsConnected())
        {
            return;
        }
        _Leaderboard.SaveScore(scoreToSave);
    }

    public static void ChooseFriendID(string lvlSystemName)
    {
        if (!IsConnected())
        {
            return;
        }
        _Leaderboard.ChooseFriendID(lvlSystemName);
    }


    public static void ChooseRivalID(string lvlSystemName)
    {
        if (!IsConnected())
        {
            return;
        }
        _Leaderboard.ChooseRivalID(lvlSystemName);
    }

    private static void ClearData()
    {
        if (!IsConnected())
        {
            return;
        }
        _Highscores.Clear();
    }


    /// <summary>
    /// Pass data in from the leaderboard objects that was received from a server data query.
    /// </summary>
    public static void SetHighScoreData(HighScoreData[] highScoreData)
    {

        if (!IsConnected())
        {
            return;
        }
        // Results replace the previous set instead of adding to it; a null array leaves the list
        // empty yet still fires the callback, so listeners also learn about "no results".
        ClearData();
        if (highScoreData != null)
        {
            _Highscores.AddRange(highScoreData);
        }

        Action highscoresRecievedAction = _HighscoresRecievedAction;
        _HighscoresRecievedAction = null;
        if (highscoresRecievedAction != null)
        {
            highscoresRecievedAction();
        }
    }

    public static void GetLeaderboardData(LeaderboardViewType viewType)
    {
        if (!IsConnected())
        {
            return;
        }
        // Always queries the level that is current now, not one chosen by the caller.
        string lvlSysName = ChallengeLevelManager.CurrentLevelInformation.systemName;
            _Leaderboard.GetLeaderboardData(lvlSysName, viewType);

        
    }

    /// <summary>
    /// Register an action taht happens when the highscores are revieved from the server and going through the unity thread.
    /// </summary>
    /// <param name="highscoreRecievedAction"></param>
    public static void RegisterHighscoreRecievedAction(Action highscoreRecievedAction)
    {
        if (!IsConnected())
        {
            return;
        }
        // Each callback runs once, on the next result; one registered while another waits (the
        // panel's and the ghost choice's) is added beside it, and the same one only once.
        _HighscoresRecievedAction -= highscoreRecievedAction;
        _HighscoresRecievedAction += highscoreRecievedAction;
    }

    public static string GetGhostNameHash(string levelSystemName, ulong? userID = null)
    {
        if (!IsConnected())
        {
            return string.Empty;
        }
        return _Leaderboard.GetGhostNameHash(levelSystemName, userID);
    }
    public static bool IsConnected()
    {
        return (_Leaderboard != null);
    }
}
