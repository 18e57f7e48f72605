/*
 * Reads and writes level times on Steam leaderboards through ManagedSteam's stats interface.
 * Requests run as coroutines. FindLeaderboard clears the shared handle and asks Steam for the
 * board, and LeaderBoardFoundCallback stores the handle. The coroutine then either uploads a score
 * or downloads entries, which LeaderBoardScoresDownloaded converts into HighScoreData for
 * Leaderboard.SetHighScoreData. Initialize must run first so the callbacks are attached and stats
 * is set. The handle and result fields are static and shared by every request.
 */
using UnityEngine;
using System.Collections;
using ManagedSteam;
using ManagedSteam.CallbackStructures;
using ManagedSteam.SteamTypes;


public class SteamLeaderboard : LeaderboardBase {

	private static IStats stats;
	private static LeaderboardHandle leaderboardHandle;

	private static HighScoreData[] lastLeaderBoardQueryResult;
	private static int lastLeaderBoardQueryCount;

	// Use this for initialization
	public SteamLeaderboard () {
	}
	
	public override void Initialize(){
		if (Steamworks.SteamInterface == null) {
			Debug.LogError("SteamInterface startup failed!");
			return;
		}
		
		stats = Steamworks.SteamInterface.Stats;
		stats.LeaderboardFindResult += LeaderBoardFoundCallback;
		stats.LeaderboardScoresDownloaded += LeaderBoardScoresDownloaded;
		myUserID = SteamUser.GetThisUserID();
	}

	public override void GetGlobalTop(string levelSystemName) {
		// Bounds are passed straight to DownloadLeaderboardEntries. The around-user call uses -4
		// to 5, a window from four places above the user to five below.
		StartCoroutine(GetHighscores(levelSystemName,LeaderboardDataRequest.Global,0,10));
	}

	public override void GetGlobalPersonalRank(string levelSystemName) {
		StartCoroutine(GetHighscores(levelSystemName,LeaderboardDataRequest.GlobalAroundUser,-4,5));
	}

	public override void GetFriendsRank(string levelSystemName) {
		StartCoroutine (GetHighscores (levelSystemName, LeaderboardDataRequest.Friends, 0, 10));
	}

	IEnumerator GetHighscores(string levelSystemName, LeaderboardDataRequest dataRequestType, int lowerBounds, int upperBounds) {
		// Nulling the result lets the wait loop below detect when LeaderBoardScoresDownloaded
		// stores a new array.
		lastLeaderBoardQueryResult = null;
		FindLeaderboard(levelSystemName);

		while(WaitForLeaderboardHandle()) {yield return null;} //wait for a leaderboard instance
		
		stats.DownloadLeaderboardEntries(leaderboardHandle, dataRequestType, lowerBounds, upperBounds);

		while (lastLeaderBoardQueryResult == null) { yield return null; } //wait for the query to return

		foreach (HighScoreData scoreEntry in lastLeaderBoardQueryResult){ //put the LevelSystemName into all scores (we need this for our cache busting mechanism)
			scoreEntry.LvlSysName = levelSystemName;
		}

		Leaderboard.SetHighScoreData(lastLeaderBoardQueryResult); //call back to our leaderboard class
	}

	private static bool WaitForLeaderboardHandle() {
		// A handle reads 0 until LeaderBoardFoundCallback stores the found board, because
		// FindLeaderboard resets it to a new default handle.
		return leaderboardHandle.AsUInt64 == 0;
	}
	
	private static void DebugHighScoreData(string title){
		Debug.Log(title);
		Debug.Log("count:"+Leaderboard.Highscores.Length);
		foreach (HighScoreData resultData in Leaderboard.Highscores){
			Debug.Log("- ("+resultData.Nickname+" "+resultData.UserID+"): "+ resultData.LevelTime + " on "+ resultData.LvlSysName);
		}
	}

	private static void FindLeaderboard(string leaderboardName) {
		if(stats == null) {
			Debug.LogError("Stats not created");
			return;
		}
		
		leaderboardHandle = new LeaderboardHandle();
		stats.FindOrCreateLeaderboard(leaderboardName, LeaderboardSortMethod.Ascending, LeaderboardDisplayType.TimeMilliSeconds);
	}

	public override void SaveScore(HighScoreData myData)
	{
		StartCoroutine(CRSaveScore(myData));
	}

	public override void SaveScore(float scoreToSave) {
		HighScoreData myScore = new HighScoreData ();
		myScore.LvlSysName = ChallengeLevelManager.CurrentLevelInformation.systemName;
		myScore.LevelTime = scoreToSave;
		var usr = SteamUser.GetThisUser();
		// UserID is set only when a Steam user exists. The upload happens only when StarwhalUser
		// reports online.
		if (usr != null) {
			myScore.UserID = usr.GetSteamID().AsUInt64;
		}

		if (StarwhalUser.IsOnline()) {
			SaveScore (myScore);
		}
	}

	public IEnumerator CRSaveScore(HighScoreData myData)
	{
		Debug.Log ("In SteamLeaderboard, starting save score for " + myData.UserID + " in level " + myData.LvlSysName + " with score " + myData.LevelTime);

		FindLeaderboard (myData.LvlSysName);
		
		while(WaitForLeaderboardHandle()) {yield return null;} //wait for a leaderboard instance
		
		Debug.Log("Have leaderboard handle, now trying to store a score of "+ myData.LevelTime.ToString());
		// Times are uploaded as whole milliseconds, truncated, e.g. 12.3456 s becomes 12345.
		// KeepBest lets Steam keep the user's best entry under the board's ascending sort.
		stats.UploadLeaderboardScore(leaderboardHandle, LeaderboardUploadScoreMethod.KeepBest, (int)(myData.LevelTime*1000), new int[]{0});
	}

	private static void LeaderBoardScoresDownloaded(LeaderboardScoresDownloaded leaderBoardResult, bool ioFailure)
	{
		// On I/O failure the result stays null, so a waiting GetHighscores keeps yielding.
		if (ioFailure) {
			Debug.LogError("Error in downloading scores");
			return;
		}

		LeaderboardEntriesHandle entriesHandle = leaderBoardResult.Entries;

		HighScoreData[] results = new HighScoreData[leaderBoardResult.EntryCount];
		
		for(int i = 0; i < leaderBoardResult.EntryCount; i++) {
			LeaderboardEntry entry = new LeaderboardEntry();
			stats.GetDownloadedLeaderboardEntry(entriesHandle, i, out entry, null);

			HighScoreData newHighscore = new HighScoreData ();
			// Scores come back in milliseconds and are turned into seconds, e.g. 12345 becomes
			// 12.345.
			newHighscore.LevelTime = entry.Score * 0.001f;
			newHighscore.Ranking = entry.Rank;
			newHighscore.UserID = entry.User.AsUInt64;
			newHighscore.Nickname = SteamUser.GetUserNickname(new SteamID(newHighscore.UserID));
						
			results[i] = newHighscore;
		}
		
		lastLeaderBoardQueryResult = results;
	}
	
	private static void LeaderBoardFoundCallback(LeaderboardFindResult leaderBoardResult, bool ioFailure)
	{
		if (ioFailure) {
			Debug.LogError("We have a problem - no leaderboard found");
			return;
		}
		
		leaderboardHandle = leaderBoardResult.Leaderboard;
	}

	public override string GetGhostNameHash(string levelSystemName, ulong? userID = null)
	{
		// With no Steam interface the result is an empty string.
		if (Steamworks.SteamInterface == null) {
			return string.Empty;
		}
		
		// A null userID means the current Steam user. The hash is the level name followed by the
		// ID, e.g. Ascension with ID 42 gives Ascension42.
		string UserIDString = userID == null ? SteamUser.GetThisUser().GetSteamID().ToString() : userID.ToString();
		string nameHash = levelSystemName + UserIDString;
		
		return nameHash;
	}

}
