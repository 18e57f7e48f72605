/*
 * Loads and saves level ghosts stored on Parse for the current, friend and rival players.
 * LoadServerGhosts is a coroutine: it clears the shared friend and rival IDs, waits until
 * Leaderboard fills them in, queries ParseGhost records by name hashes from
 * Leaderboard.GetGhostNameHash, then fetches each ghost's related ParseGhostData and fills
 * ServerGhosts. SaveGhost starts deleting older records with the same name hash, then writes a new
 * ghost and its data under that hash. The static fields are shared by all callers, and
 * ghostsLoaded marks the end of a load.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Parse;
using System.Threading.Tasks;
public static class ParseGhostManager
{
	#region Properties

	/// <summary>
	/// Filled by LoadServerGhosts. A new list replaces it at the start of each load, so it stays
	/// empty until results arrive.
	/// </summary>
	public static List<ParseGhost> ServerGhosts;
	[HideInInspector]
	public static ulong? friendID;
	[HideInInspector]
	public static ulong? rivalID;

	public static bool ghostsLoaded;
		
	#endregion Properties

	public static void ClearRivals(){
		rivalID = null;
		friendID = null;
	}

	public static IEnumerator LoadServerGhosts(string levelSystemName)
	{
		ServerGhosts = new List<ParseGhost>();
		ghostsLoaded = false;

		// Nulling both IDs first makes the waits below block until Leaderboard assigns fresh
		// values for this level.
		ClearRivals ();

		Leaderboard.ChooseFriendID (levelSystemName);
		while (!ParseGhostManager.friendID.HasValue) {
			yield return null;
		}
		
		Leaderboard.ChooseRivalID (levelSystemName);
		while (!ParseGhostManager.rivalID.HasValue) {
			yield return null;
		}
		
		List<string> searchIDs = new List<string>();
		
		//fetch opponent's runs
		if (rivalID != null && rivalID != 0) {
			searchIDs.Add (Leaderboard.GetGhostNameHash(levelSystemName,rivalID));
		}

		//fetch friend's runs
		if (friendID != null && friendID != 0) {
			searchIDs.Add (Leaderboard.GetGhostNameHash(levelSystemName,friendID));
		}

		//fetch my last run
		searchIDs.Add (Leaderboard.GetGhostNameHash(levelSystemName));
		
		// One query covers every wanted player by matching the Name field against up to three
		// hashes. This is the same Name that SaveGhost writes.
		ParseQuery<ParseGhost> queryGhost = new ParseQuery<ParseGhost>().WhereContainedIn("Name",searchIDs);
		
		Task<IEnumerable<ParseGhost>> queryTask = queryGhost.FindAsync();
		while (!queryTask.IsCompleted && !queryTask.IsFaulted && !queryTask.IsCanceled) {yield return null;}
		
		if (queryTask.IsCanceled) {
			//do nothing
		}
		else if (queryTask.IsFaulted) {
			Debug.LogException(queryTask.Exception);
			foreach(Exception e in queryTask.Exception.InnerExceptions){
				Debug.LogException(e);
			}
		}
		else {
			IEnumerable<ParseGhost> results = queryTask.Result;
			ParseGhost[] returnData = results.ToArray();

			ParseQuery<ParseGhost> queryGhostData = new ParseQuery<ParseGhost>();
			queryGhostData.Limit(3);
			
			foreach(ParseGhost returnedGhost in returnData ) {
				ParseRelation<ParseGhostData> relation = returnedGhost.GetRelation<ParseGhostData>("GhostData");
				ParseQuery<ParseGhostData> dataQuery = relation.Query;
				
				Task<IEnumerable<ParseGhostData>> dataTask = dataQuery.FindAsync();
				
				// IDs are compared as strings. A ghost that matches none of the three keeps the
				// GhostType it already had.
				if (returnedGhost.UserID == SteamUser.GetThisUserID().ToString()) {
					returnedGhost.GhostType = GhostType.Me;
				}
				else if (returnedGhost.UserID == friendID.ToString()){
					returnedGhost.GhostType = GhostType.Friend;
				}
				else if (returnedGhost.UserID == rivalID.ToString()){
					returnedGhost.GhostType = GhostType.Rival;
				}
				
				// The data task was started before the type checks and is waited on here, one
				// frame per yield. A faulted or canceled task adds nothing for this ghost.
				while (!dataTask.IsCompleted && !dataTask.IsFaulted && !dataTask.IsCanceled) {yield return null;}
				if (!dataTask.IsFaulted && !dataTask.IsCanceled) {
					IEnumerable<ParseGhostData> dataResults = dataTask.Result;
					ParseGhostData[] ghostDataCollection = dataResults.ToArray();
					
					foreach (ParseGhostData data in ghostDataCollection)
					{
						returnedGhost.GhostByteData = data.Data;
						ServerGhosts.Add(returnedGhost);
					}				
				}
				
			}
			
		}
		// Set whatever the query outcome, so it signals that loading ended, not that it succeeded.
		ghostsLoaded = true;
	}

	public static void SaveGhost(string levelSystemName, byte[] ghostData){

		DeletePreviousGhost (levelSystemName);

		string nameHash = Leaderboard.GetGhostNameHash (levelSystemName);

		ParseGhost newGhost = new ParseGhost ();
		newGhost.Name = nameHash;
		newGhost.LevelSystemName = levelSystemName;

		ParseGhostData data = new ParseGhostData ();
		data.Data = ghostData;
		data.Name = nameHash;

		if (StarwhalUser.IsOnline ()){
			newGhost.UserID = SteamUser.GetThisUser().GetSteamID().ToString();
		}

		// The ghost is linked and saved only after the data object saves without fault or cancel.
		// If that save fails, nothing further is written.
		data.SaveAsync().ContinueWith(t=>{
			if (t.IsFaulted){
				Debug.LogException(t.Exception);
				foreach(Exception e in t.Exception.InnerExceptions){
					Debug.LogException(e);
				}
				return;
			} else if (t.IsCanceled) {
				return;
			}

			ParseRelation<ParseGhostData> relation = newGhost.GetRelation<ParseGhostData>("GhostData");
			relation.Add(data);
			newGhost.SaveAsync().ContinueWith(tt => {
				if (tt.IsFaulted){
					Debug.LogException(tt.Exception);
					foreach(Exception e in tt.Exception.InnerExceptions){
						Debug.LogException(e);
					}
				} else if (tt.IsCanceled) {
					
				} else {
					Debug.Log ("saving of ghost data was successful");
				};
			});


		});
	}

	static void DeletePreviousGhost(string levelSystemName){

		string nameHash = Leaderboard.GetGhostNameHash (levelSystemName);
		Debug.Log ("Clearing leaderboard of previous ghost record for " + nameHash);

		ParseQuery<ParseGhost> queryGhost = new ParseQuery<ParseGhost> ()
			.WhereEqualTo ("Name", nameHash)
				.WhereLessThan ("updatedAt", System.DateTime.UtcNow);

		queryGhost.FindAsync ().ContinueWith (t => {
			foreach(ParseGhost resultGhost in  t.Result){
				resultGhost.DeleteAsync();
			}
		});

		ParseQuery<ParseGhostData> queryGhostData = new ParseQuery<ParseGhostData> ()
			.WhereEqualTo ("Name", nameHash)
				.WhereLessThan ("updatedAt", System.DateTime.UtcNow);
		
		queryGhostData.FindAsync ().ContinueWith (t => {
			foreach(ParseGhostData resultGhost in  t.Result){
				resultGhost.DeleteAsync();
			}
		});
	}
}
