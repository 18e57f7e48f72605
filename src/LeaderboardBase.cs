/*
 * Base for platform leaderboard backends. Subclasses run the rank queries and save scores, while
 * the base routes view types to those queries and picks ghost user IDs from the results. Choosing
 * a friend or rival first registers a one-shot callback with Leaderboard and then starts the
 * query, so the callback is waiting when the backend passes results to
 * Leaderboard.SetHighScoreData.
 */
using UnityEngine;
using System.Linq;
using System;

public abstract class LeaderboardBase : MonoBehaviour
{
    public static HighScoreData[] highScoreData;
    public ulong myUserID;

    public abstract void Initialize();
    public abstract void GetGlobalTop(string levelSystemName);
    public abstract void GetGlobalPersonalRank(string levelSystemName);
    public abstract void GetFriendsRank(string levelSystemName);

    public void ChooseFriendID(string lvlSystemName)
    {
        Leaderboard.RegisterHighscoreRecievedAction(FriendHighscoresRecieved);
        GetFriendsRank(lvlSystemName);
    }

    public void ChooseRivalID(string lvlSystemName)
    {
        Leaderboard.RegisterHighscoreRecievedAction(RivalHighscoresRecieved);
        GetGlobalPersonalRank(lvlSystemName);
    }

    void FriendHighscoresRecieved()
    {
        // Picks a random entry other than the local user; with no such entry the friend ID becomes
        // 0.
        ulong? friendID = GetPossibleGhostID(highscoreData => highscoreData.UserID != this.myUserID);
        ParseGhostManager.friendID = friendID ?? 0;
    }

    void RivalHighscoresRecieved()
    {
        // Also excludes the current friendID, so choosing the friend first keeps the rival
        // distinct; the rival ID is 0 when nothing remains.
        ulong? rivalID = GetPossibleGhostID(highscoredata => highscoredata.UserID != myUserID && highscoredata.UserID != ParseGhostManager.friendID);
        ParseGhostManager.rivalID = rivalID ?? 0;
    }

    ulong? GetPossibleGhostID(Func<HighScoreData, bool> highscorePredicate)
    {
        // Highscores returns a fresh array copy on each access.
        if (Leaderboard.Highscores.Length > 0)
        {
            var filteredHighscoresList = Leaderboard.Highscores.Where(highscorePredicate).ToList();

            if (filteredHighscoresList.Count > 0)
            {
                return filteredHighscoresList.RandomElement().UserID;
            }
        }
        return null;
    }



    public abstract void SaveScore(HighScoreData myData);
    public abstract void SaveScore(float scoreToSave);
    public void GetLeaderboardData(string levelSystemName, LeaderboardViewType viewType)
    {
        // Any other view type issues no query.
        switch (viewType)
        {
            case LeaderboardViewType.Friends:
                GetFriendsRank(levelSystemName);
                break;
            case LeaderboardViewType.GlobalPersonalRank:
                GetGlobalPersonalRank(levelSystemName);
                break;
            case LeaderboardViewType.GlobalTop:
                GetGlobalTop(levelSystemName);
                break;
        }
    }
    /// <summary>
    /// Does nothing unless a backend overrides it.
    /// </summary>
    public virtual void SetLeaderboardUser(int userID) { }
    //Returns a string that will be a hash used for operations on the ghost data in regards to the leaderboard. Can be optionally with user_id to target specific users
    public abstract string GetGhostNameHash(string levelSystemName, ulong? userID = null);
}
