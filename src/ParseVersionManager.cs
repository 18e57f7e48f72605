/*
 * Queries Parse for one ParseGameVersion record, yielding each frame until the query task ends,
 * then compares its VersionNumber with the running build's and stores the outcome in
 * gameVersionCheck.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Parse;
using System.Threading.Tasks;
public class ParseVersionManager : MonoBehaviour {


	public static int gameVersionCheck = -1; //0 if current, 1 if not current, -1 if we couldn't check

	public static IEnumerator CheckGameVersions()
	{
		Debug.Log ("checking game version against online number");

		ParseQuery<ParseGameVersion> queryVersionNumber = new ParseQuery<ParseGameVersion> ()
				.Limit (1);

		Task<IEnumerable<ParseGameVersion>> queryTask = queryVersionNumber.FindAsync ();

		while (!queryTask.IsCompleted && !queryTask.IsFaulted && !queryTask.IsCanceled) {yield return null;}

		ParseGameVersion[] results = queryTask.Result.ToArray();
		ParseGameVersion result = results.First();

		// Any difference, older or newer, counts as out of date and sets 1.
		if (result.VersionNumber != WorldManager.Instance.VersionTrackerObject.VersionNumber) {
			gameVersionCheck = 1;
		} else {
			gameVersionCheck = 0;
		}

		Debug.Log ("Version check: " + (gameVersionCheck == 0 ? "game is current version!" : "game out of date!"));
	}
}
