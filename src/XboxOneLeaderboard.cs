/*
 * Serves leaderboard requests on Xbox One through Leaderboards.LeaderboardManager and reports
 * finished challenge levels as an event. Nothing runs until a user is set, either by Initialize
 * when exactly one user is signed in or by SetLeaderboardUser. Each read request stores one
 * pending async operation along with the level ID. Update polls that operation, and once it
 * completes successfully, OnLeaderboardReturned turns its rows into HighScoreData, passes them to
 * Leaderboard.SetHighScoreData and clears the pending field. A new request replaces any pending
 * one, so only the latest result is delivered.
 */
using UnityEngine;
using UnityAOT;
using System;
using DataPlatform;
using ConsoleUtils;
using Users;
using Utils;

public class XboxOneLeaderboard : LeaderboardBase
{
    Users.User currentUser;
    /// <summary>
    /// Pending read, or null when nothing is waiting. A completed but unsuccessful operation stays
    /// here until the next request replaces it.
    /// </summary>
    GetObjectAsyncOp<LeaderboardResults> leaderboardData = null;
    /// <summary>
    /// Level ID of the latest request, used to label returned rows with the level's system name.
    /// </summary>
    int lastLevelIDChecked = 0;
    bool isInitialized = false;

    public XboxOneLeaderboard() : base()
    {

    }

    public override void Initialize()
    {
        // With zero or several signed-in users, no user is chosen here, and every request does
        // nothing until SetLeaderboardUser is called.
        if (UsersManager.Users.Count == 1)
        {
            SetLeaderboardUser(UsersManager.Users[0].Id);
        }
    }

    bool IsInitialized()
    {
        return isInitialized;
    }

    public override void SetLeaderboardUser(int userID)
    {
        Debug.Log("setting xbox leaderboard user to " + userID);
        currentUser = UsersManager.FindUserById(userID);
        // The manager is created each time a user is set, before requests can run.
        Leaderboards.LeaderboardManager.Create();
        isInitialized = true;
    }

    public override void GetGlobalTop(string levelSystemName)
    {
        if (IsInitialized() == false)
        {
            return;
        }

        lastLevelIDChecked = ChallengeLevelManager.GetIDFromSystemName(levelSystemName);

        Debug.Log("*** Global top leaderboard call on Xbox One");
        leaderboardData = Leaderboards.LeaderboardManager.GetLeaderboardAsync(currentUser.Id,
            ConsoleUtilsManager.PrimaryServiceConfigId(),
            GetLeaderboardName(levelSystemName),
            null);
    }

    public override void GetGlobalPersonalRank(string levelSystemName)
    {
        if (IsInitialized() == false)
        {
            return;
        }

        Debug.Log("*** global personal rank on Xbox One");
        lastLevelIDChecked = ChallengeLevelManager.GetIDFromSystemName(levelSystemName);
        // Skips to the current user's position and asks for 10 rows.
        leaderboardData = Leaderboards.LeaderboardManager.GetLeaderboardWithSkipToUserAsync(
            currentUser.Id,
            ConsoleUtilsManager.PrimaryServiceConfigId(),
            GetLeaderboardName(levelSystemName),
            currentUser.UID,
            10,
            null);
    }

    public override void GetFriendsRank(string levelSystemName)
    {
        if (IsInitialized() == false)
        {
            return;
        }

        Debug.Log("*** friend ranks on Xbox one - User id:"+ currentUser.Id+". UID:"+ currentUser.UID + ". level:" + GetLeaderboardName(levelSystemName));

        lastLevelIDChecked = ChallengeLevelManager.GetIDFromSystemName(levelSystemName);
        // Friends ranks are read from a stat name built from the level ID, not from the named
        // leaderboard used by the other two reads.
        string statRequest = CreateXboxLevelStatRequest(levelSystemName);

        // Rows come from the People social group in ascending order, 10 of them.
        leaderboardData = Leaderboards.LeaderboardManager.GetLeaderboardForSocialGroupAsyncWithSortOrder(
            currentUser.Id,
            currentUser.UID,
            ConsoleUtilsManager.PrimaryServiceConfigId(),
            statRequest,
            "People",
            "ascending",
            10,
            null);
    }

    private string CreateXboxLevelStatRequest(string levelSystemName)
    {
        // For level ID 7 this gives ChallengeModeStat.LevelID.7.
        return "ChallengeModeStat.LevelID." + ChallengeLevelManager.GetIDFromSystemName(levelSystemName).ToString();
    }

    public override void SaveScore(HighScoreData myData)
    {
    }

    public override void SaveScore(float scoreToSave)
    {
        if (IsInitialized() == false)
        {
            return;
        }

        Debug.Log("*** Xbox One Leaderboard Saving score " + scoreToSave + " for GameDisplayName: " + currentUser.GameDisplayName + " onlineID:" + currentUser.OnlineID);
        // Seconds become truncated milliseconds, e.g. 12.3456 becomes 12345. The session ID is
        // passed by reference because SendScoreChanged takes a ref Guid.
        this.SendScoreChanged(currentUser.UID, ref XboxOnePrep.GameSessionId, (int)(scoreToSave * 1000), ChallengeLevelManager.CurrentLevelInformation.id);
    }

    public override string GetGhostNameHash(string levelSystemName, ulong? userID = null)
    {
        // The userID argument is ignored. A fixed suffix follows the level name, so the result
        // depends only on levelSystemName.
        string UserIDString = "STARWHAL_USERID";
        string nameHash = levelSystemName + UserIDString;

        return nameHash;
    }

    void Update()
    {
        if (this.leaderboardData != null)
        {
            // Checks the pending read on each Update call. Nothing happens until it is complete
            // and successful.
            if (this.leaderboardData.IsComplete && this.leaderboardData.Success)
            {
                OnLeaderboardReturned();
            }
        }
    }

    private void OnLeaderboardReturned()
    {
        Debug.Log("Got leaderboard data with " + this.leaderboardData.ResultObject.Rows.Length + " rows");
        HighScoreData[] results = new HighScoreData[leaderboardData.ResultObject.Rows.Length];
        string levelName = ChallengeLevelManager.GetSystemNameFromID(lastLevelIDChecked);

        for (uint i = 0; i < this.leaderboardData.ResultObject.Rows.Length; i++)
        {
            LeaderboardResultRow row = this.leaderboardData.ResultObject.Rows[i];
            HighScoreData newHighscore = new HighScoreData();
            // Column 0 holds the time in milliseconds, e.g. 12345 becomes 12.345 seconds. UserID
            // is not filled for these rows.
            newHighscore.LevelTime = System.Convert.ToInt32(row[0]) / 1000f;
            newHighscore.Ranking = (int)row.Rank;
            newHighscore.Nickname = row.Gamertag;

            Debug.Log("**** Level Time for " + i + ": " + row[0]);


            newHighscore.LvlSysName = levelName;
                results[i] = newHighscore;
        }


        Leaderboard.SetHighScoreData(results);
        // Clearing the field stops Update from handling the same result again.
        leaderboardData = null;
    }

    private void SendScoreChanged(string UserId, ref Guid PlayerSessionId, int CurrentScore, int levelID)
    {
        if (IsInitialized() == false)
        {
            return;
        }

        Debug.Log("***Xbox One Leaderboard - Sending score of  " + CurrentScore + " on level " + levelID);
        // Parameters are added in this order: user, session, level ID, score. Level and score are
        // cast to unsigned 32-bit values.
        DynamicEvent evt = new DynamicEvent("FinishedChallengeLevel");
        evt.AddParamUnicodeString(UserId);
        evt.AddParamGUID(PlayerSessionId);
        evt.AddParamUInt32((uint)levelID);
        evt.AddParamUInt32((uint)CurrentScore);
        evt.Send();
    }

    private string GetLeaderboardName(string levelSystemName)
    {
        // Maps level IDs 1 to 32 to leaderboard names. Any other ID keeps this starting value,
        // which is the same as case 1.
        string lvlstr = "EZEZ";
        switch (ChallengeLevelManager.GetIDFromSystemName(levelSystemName))
        {
            case 1:
                lvlstr = "EZEZ"; //"Easy does IT";
                break;
            case 2:
                lvlstr = "FullThrottle";
                break;
            case 3:
                lvlstr = "Escalation";
                break;
            case 4:
                lvlstr = "SpinCycle";
                break;
            case 5:
                lvlstr = "SlippinSlide";
                break;
            case 6:
                lvlstr = "StreamSailor";
                break;
            case 7:
                lvlstr = "DangerZone";
                break;
            case 8:
                lvlstr = "SludgeSewer";
                break;
            case 9:
                lvlstr = "TorchingTunnel";
                break;
            case 10:
                lvlstr = "Hustlin";
                break;
            case 11:
                lvlstr = "LavaLoop";
                break;
            case 12:
                lvlstr = "HotHallway";
                break;
            case 13:
                lvlstr = "IceAndFire";
                break;
            case 14:
                lvlstr = "CarefulClimb";
                break;
            case 15:
                lvlstr = "Gauntlet";
                break;
            case 16:
                lvlstr = "Centrifuge";
                break;
            case 17:
                lvlstr = "Crossroads";
                break;
            case 18:
                lvlstr = "Pitfall";
                break;
            case 19:
                lvlstr = "Wave";
                break;
            case 20:
                lvlstr = "Liftoff";
                break;
            case 21:
                lvlstr = "Sharp"; // Teeth
                break;
            case 22:
                lvlstr = "BigBouncyStairs";
                break;
            case 23:
                lvlstr = "Rebound";
                break;
            case 24:
                lvlstr = "SoMany";
                break;
            case 25:
                lvlstr = "Windmill";
                break;
            case 26:
                lvlstr = "Gyroscope";
                break;
            case 27:
                lvlstr = "Tegrat";
                break;
            case 28:
                lvlstr = "Scorch";
                break;
            case 29:
                lvlstr = "Turtle";
                break;
            case 30:
                lvlstr = "RenameItLater";
                break;
            case 31:
                lvlstr = "EasyDoesIt";
                break;
            case 32:
                lvlstr = "Factory";
                break;
        }
        Debug.Log("fetching leaderboard: " + lvlstr);
        return lvlstr;
    }
}
