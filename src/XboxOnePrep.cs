/*
 * Starts the Xbox One plugin managers and tracks the active user, online state and rich presence.
 * Awake creates the storage, log and user managers and subscribes to user, online-state and
 * presence events. It then reads the current online state, initializes the data platform and its
 * event manager, and adopts the first user if one is already signed in. A sign-in event sets up
 * saving, leaderboards and achievements for that user and sets the menu presence. Online state and
 * the active user ID are static, so other classes read them without a reference to this component.
 */
using UnityEngine;
using ConsoleUtils;
using Storage;
using Users;
using System;
using Achievements;
using Leaderboards;
using Tus;
using DataPlatform;
using TextSystems;

using UnityPluginLog;
using UnityPlugin;
using UnityAOT;

public class XboxOnePrep : MonoBehaviour {
    /// <summary>
    /// Generated once when the class is first used and unchanged for the rest of the run.
    /// </summary>
    public static Guid GameSessionId = Guid.NewGuid();
    
    private bool haveRequestedSignIn;
    public static ConsoleUtils.XboxOneOnlineState OnlineState;

    /// <summary>
    /// Stays -1 until Awake adopts a user or a user is added. SetPresence treats a userID of -1 as
    /// a request for this value.
    /// </summary>
    private static int activeUserID = -1;
    public static int ActiveUserID { get { return activeUserID; } set { activeUserID = value; } }

	void Awake () {
        Debug.Log("***XboxOnePrep*** Starting up Xbox PluginLogManager, UsersManager, StorageManager");

        StorageManager.Create();
        PluginLogManager.Create(String.Empty);
        PluginLogManager.OnLog += OnLog;

		UsersManager.Create(0);

        ConsoleUtilsManager.OnOnlineStateChanged += ConsoleUtilsManager_OnOnlineStateChanged;
        UsersManager.OnUserSignIn += UsersManager_OnUserSignIn;
        UsersManager.OnUserSignOut += UsersManager_OnUserSignOut;

        UsersManager.OnSignInComplete += UsersManager_OnSignInComplete;
        
        UsersManager.OnUsersChanged += UsersManager_OnUsersChanged;

        TextSystemsManager.OnPresenceSet += OnPresenceSet;
        
        // Read once here; later changes arrive through OnOnlineStateChanged.
        OnlineState = ConsoleUtilsManager.GetOnlineState();
        Debug.Log ("setting online state to " + XboxOnePrep.OnlineState);

        DataPlatformPlugin.InitializePlugin(0);
        DataPlatform.EventManager.Create("G:\\Data\\StreamingAssets\\Starwhal.man");

        // If there is a user already signed in (such as when resuming), we need to initialize the user.
        if (UsersManager.IsSomeoneSignedIn)
        {
            // Store this off as a data member
            ActiveUserID = UsersManager.Users[0].Id;
        }

    }

    void OnPresenceSet(bool setOk, int resultCode) {
        OnScreenLog.Add("Presence: [" + (setOk ? "Ok" : "Failed") + "] resultCode: [" + resultCode + "]");
    }

    void OnLog(LogChannels channels, string message)
    {
        // Only error and fatal channels are logged; all other plugin messages are dropped.
        if (channels == LogChannels.LogChannelError || channels == LogChannels.LogChannelFatal)
        {
            Debug.Log("***XboxOnePrep*** We got an Xbox error: "+message);
        }
    }

    void UsersManager_OnUsersChanged(int id, bool wasAdded)
    {
        Debug.Log("***XBOX ONE PREP*** Got user changed with id " + id + ". Was added? " + wasAdded);
        // Only an added user becomes active; a removal leaves the previous ID in place.
        if (wasAdded)
        {
            ActiveUserID = id;
        }
    }

    void UsersManager_OnSignInComplete(int resultType, int userId)
    {
        Debug.Log("***XBOX ONE PREP*** Got sign in complete with result " + resultType + " and user - " + userId);
    }

    void UsersManager_OnUserSignOut(int id)
    {
        Debug.Log("***XBOX ONE PREP*** Got user signed out - " + id);
    }

    void UsersManager_OnUserSignIn(int id)
    {
        Debug.Log("***XBOX ONE PREP*** Got user signed in - " + id);
        // Saving, leaderboards and achievements use this id directly. SetPresence below gets no
        // id, so it uses ActiveUserID instead.
        UserSaving.InitializeUser(id);

        Leaderboard.SetLeaderboardUser(id);
        AchievementsController.SetAchievementUser(id);
        SetPresence("menu");
    }

    private static void OnPresenceDataSet(AsyncStatus status, UnityAOT.ActionAsyncOp op)
    {
        // The outcome is only logged, with the result code in hex on failure.
        if (op.Success)
        {
            Debug.Log("Attempt to set presence string succeeded. Remember rendering this presence string can still fail if require statistics are not defined.");
        }
        else
        {
            Debug.Log("Failed to set presence string return code: [0x" + op.Result.ToString("X") + "]");
        }
    }

    private void ConsoleUtilsManager_OnOnlineStateChanged(XboxOneOnlineState state)
    {
        OnlineState = state;
    }

    public static void SetPresence(string presenceString, int userID = -1) {
        // Example: SetPresence("menu") with ActiveUserID 3 sets presence for user 3. An explicit
        // id skips this substitution.
        if (userID == -1) {
            userID = ActiveUserID;
        }

        PresenceData presence = PresenceService.CreatePresenceData(ConsoleUtilsManager.PrimaryServiceConfigId(), presenceString, null);
        // The call returns before the service answers, and the outcome arrives later in
        // OnPresenceDataSet. The log below therefore does not mean it succeeded.
        PresenceService.SetPresenceAsync(userID, true, presence, OnPresenceDataSet);

        Debug.Log ("setting presence for user id" + userID + " to " + presenceString);
    }
}
