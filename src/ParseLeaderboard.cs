/*
 * Writes leaderboard times to Parse, either as ParseHighScoreData records or as plain objects in a
 * per-level class, and can seed and clear test scores. All saves and deletes start asynchronously
 * and return without waiting.
 */
using UnityEngine;
using System;
using Parse;
public static class ParseLeaderboard
{
	private static int testNumberOfUsers = 50;
	private static string testLevelName = "Ascension";
	private static float testMinTime = 3.0f;
	private static float testMaxTime = 10.0f;

	public static void StoreHighScore(int _userID, string _lvlSysName, float _levelTime){
		ParseHighScoreData newScoreData = new ParseHighScoreData();
		newScoreData.UserID = _userID;
		newScoreData.LvlSysName = _lvlSysName;
		newScoreData.LevelTime = _levelTime;

		Debug.Log("Attempting a Parse high score save for user "+_userID+" on level "+_lvlSysName+" with time "+_levelTime);
		
		newScoreData.SaveAsync().ContinueWith(t =>
		                               {
			if (t.IsFaulted){
			}
		});
	}

	static void DeleteTestValues(){
		Debug.Log("Clearing all leaderboard test scores below "+testNumberOfUsers);

		// Matches the records written by AddTestValues, whose user IDs run from 0 to
		// testNumberOfUsers - 1, that is 0 to 49.
		ParseQuery<ParseObject> query = new ParseQuery<ParseObject>("ParseHighScoreData")
			.WhereLessThan ("UserID", testNumberOfUsers);

		query.FindAsync ().ContinueWith (t => {
			foreach(ParseObject resultScores in  t.Result){
				resultScores.DeleteAsync();
			}
		});
	}

	public static void InsertLevelTime(string _lvlSysName, float _levelTime){
		// Each level gets its own class named from the level, e.g. level Ascension goes to
		// Times_Ascension.
		ParseObject newScoreObj = new ParseObject("Times_"+_lvlSysName);
		newScoreObj["time"] = _levelTime;
		newScoreObj["userID"] = SteamUser.GetThisUser().GetSteamID().ToString();
		Debug.Log("Attempting a Parse score save for level "+_lvlSysName+" with time "+_levelTime);


		newScoreObj.SaveAsync().ContinueWith(t =>
		                                     {

			if (t.IsFaulted){
				Debug.Log ("couldn't store level time in parse!");
			} else {
				Debug.Log("Successfully stored time of "+_levelTime+" in server table.");
			}
		});
	}

	public static void AddTestValues()
	{
		// The deletion is started, not awaited, before the new batch is saved.
		DeleteTestValues ();

		ParseHighScoreData[] scoresToSave = new ParseHighScoreData[testNumberOfUsers];

		Debug.Log ("Added "+testNumberOfUsers+" test users to the database");


		for (int i = 0; i < testNumberOfUsers; i++) {
			ParseHighScoreData newScoreData = new ParseHighScoreData();
			newScoreData.UserID = i;
			newScoreData.LvlSysName = testLevelName;
			// Random.Range with floats gives each test user a time between 3.0 and 10.0 seconds.
			newScoreData.LevelTime = UnityEngine.Random.Range(testMinTime, testMaxTime);
			scoresToSave[i] = newScoreData;
		}
		
		ParseExtensions.SaveAllAsync (scoresToSave);
	}
}
