/*
 * Holds one leaderboard entry as plain get/set properties with no checks: rank, numeric user ID,
 * nickname, level system name, level time and level version. PSLeaderboard builds these from
 * platform ranks and Leaderboard stores them, while LeaderboardBase reads UserID to pick ghost
 * IDs.
 */
using UnityEngine;

public class HighScoreData
{
    private int ranking;
    private ulong userID;
    private string nickname;
    private string lvlSystemName;
    /// <summary>
    /// In seconds as PSLeaderboard uses it: it divides platform scores in milliseconds by 1000 when
    /// reading and multiplies by 1000 when saving.
    /// </summary>
    private float lvlTime;
    private int levelVersion;
    
    public int LevelVersion
    {
        get
        {
            return levelVersion;            
        }
        set
        {
            levelVersion = value;
        }
    }
    public int Ranking
    {
        get
        {
            return ranking;
        }
        set
        {
            ranking = value;
        }
    }
    public ulong UserID
    {
        get
        {
            return userID;
        }
        set
        {
            userID = value;
        }
    }
    public string Nickname
    {
        get
        {
            return nickname;
        }
        set
        {
            nickname = value;
        }
    }
    public string LvlSysName
    {
        get
        {
            return lvlSystemName;
        }
        set
        {
            lvlSystemName = value;
        }
    }
    public float LevelTime
    {
        get
        {
            return lvlTime;
        }
        set
        {
            lvlTime = value;
        }
    }
}
