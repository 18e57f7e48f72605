/*
 * Handles PSN sign-in and caches the signed-in user's profile. Awake subscribes instance handlers
 * to the plugin's user events. A successful sign-in starts a coroutine that waits until the
 * profile service is idle and then requests the profile, and the resulting event stores it in a
 * static cache. Sign-in and profile errors are read back from the plugin and logged.
 */
using UnityEngine;
using System.Collections;
using Sony.NP;

public class PSUser : MonoBehaviour {
	static User.UserProfile cachedUserProfile;

	public static System.Action OnUnderageAccountSignedIn;

	public static User.UserProfile CachedUserProfile { get { return cachedUserProfile; } }

	void Awake () {
		PSUserLog("Beginning PS4User");

		User.OnSignedIn += this.OnSignedIn;
		User.OnSignedOut += this.OnSignedOut;
		User.OnSignInError += this.OnSignInError;
		User.OnGotUserProfile += this.OnGotUserProfile;		
	}

	void Start () {

	}
	
	void Update () {

	}

	void OnSignedIn(Messages.PluginMessage msg) {
		PSUserLog ("got OnSignedIn event");

		StartCoroutine (GetUserProfile ());
	}

	void OnSignedOut (Messages.PluginMessage msg) {
		PSUserLog ("got OnSignedOut event");
	}

	void OnSignInError (Messages.PluginMessage msg) {
		PSUserLog ("Got sign in error...");

		ResultCode ResCode;
		ResCode = new ResultCode ();
		// Get the last error code and message for this particular game or plugin error.
		User.GetLastSignInError (out ResCode);
		
		//Display the ResCode content to help debugging.
		PSUserLog(ResCode.className+ ": " + ResCode.lastError +", sce error 0x" + ResCode.lastErrorSCE.ToString("X8"));
	}

	private IEnumerator GetUserProfile () {
		PSUserLog ("in GetUserProfile");

		// Waits one frame at a time, so the request below is only made once the profile service is
		// free.
		while (User.IsUserProfileBusy) {
			yield return null;
		}

		ErrorCode res = User.RequestUserProfile();
		// A failed request calls the error handler directly with no message. The handler ignores
		// msg and reads the last error from the plugin.
		if (res != ErrorCode.NP_OK) OnUserProfileError(null);

		PSUserLog ("completed GetUserProfile");
	}

	void OnGotUserProfile (Messages.PluginMessage msg) {
		PSUserLog ("in OnGotUserProfile");
		// Each profile event replaces the cache. Until the first one, CachedUserProfile holds the
		// type's default value.
		cachedUserProfile = User.GetCachedUserProfile();
	}

	public static void SignIn () {
		PSUserLog ("Begin sign in.");
		ErrorCode res = User.SignIn ();
		if (res != ErrorCode.NP_OK)
		{
			PSUserLog("Error w/ SignIn(): " + res.ToString());
		}		
	}

	void OnUserProfileError(Messages.PluginMessage msg) 
	{
		PSUserLog("in OnUserProfileError");

		ResultCode ResCode;
		ResCode = new ResultCode();
			
		// Get the last error code and message for this particular game or plugin error.
		User.GetLastUserProfileError(out ResCode);
		Debug.Log ("OnUserProfileError: " + ResCode.className + ": " + ResCode.lastError +", sce error: " + ResCode.lastErrorSCE.ToString("X8"));
	}


	private static void PSUserLog (string message) {
		Debug.Log ("*PSUser* " + message);
	}
    
    public static bool SignedIntoPSN(int userID) {
		PSUserLog ("in SignedIntoPSN");

        byte[] unusedData;
        int status = Sony.NP.User.GetUserSigninStatus(userID, out unusedData);

		PSUserLog ("Checking PSN sign-in status: " + status);

        // Only a status of exactly 2 counts as signed in. The returned byte data is discarded.
        if( status == 2 ) {
            return true;
        }

        return false;
    }

}
