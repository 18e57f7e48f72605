/*
 * Saves through Xbox One ConnectedStorage as a single blob named StarwhalSave, and every storage
 * step is asynchronous. InitializeUser requests on-demand storage for a user; its callback keeps
 * the storage, marks the backend initialized and starts Load. Load reads the blob, parses it with
 * ReadFromBuffer and hands it to ChallengeScoreController and SetData. Save serializes with
 * WriteToBuffer and submits the blob; its callback raises OnSaved, or after a ResetSave reloads
 * instead. Load, Save and SaveGhost write or read nothing until storage creation has succeeded.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using UnityEngine;
using Users;

/* The goal of this Xbox UserSaving is to provide similar functionality to the other systems.  
 * Read this as a starting point, see Xbox One documentation on the ConnectedStorage APIs for details.
 */

public class XboxOneUserSaving : SystemSaving, IUserSaving
{
	private bool firstSave;

	/// <summary>
	/// Read capacity for the blob, 1048576 bytes. The written save is at least 10240 bytes because
	/// WriteToBuffer returns its whole stream buffer.
	/// </summary>
	private const int kBufferSize = 1024 * 1024;
	
	#region userStuff

    private Storage.ConnectedStorage mConnectedStorage;
	private Storage.ContainerContext mContainer;
    private Storage.DataMap mDataToSave;
    private int mUserId;
	private Storage.DataMap  mReadAsyncMap;
    private Storage.ConnectedStorageCreationFlags mFlags;
	#endregion userStuff
    #region isInitialized
    private bool isInitialized = false;

    public bool IsInitialized()
    {
        return isInitialized;
    }
    #endregion isInitialized

    public static event Action ResetUserSave = delegate { };

    #region IUserSaving events
    public event Action<SaveData> OnLoaded = delegate { };
    public event Action OnSaved = delegate { };
    public event Action OnDeleted = delegate { };
    #endregion IUserSaving events

	#region IUserSaving methods

    #region Initialize()
    public void Initialize()
	{
        // Storage starts on its own only when there is exactly one user. With none or several,
        // InitializeUser must be called for the chosen user.
        if (UsersManager.Users.Count == 1)
        {
            InitializeUser(UsersManager.Users[0].Id);
        }
		
	}
    #endregion Initialize()

    #region InitializeUser
    public void InitializeUser(int userID)
    {
        Debug.Log("Setting XboxOneUserSaving user " + userID);

        mFlags = Storage.ConnectedStorageCreationFlags.OnDemand;

        // Create the connected storage for this user
        Storage.ConnectedStorage.CreateAsync(userID, "MyStarwhalContainer", OnConnectedStorageCreated, mFlags);
        
    }
    #endregion InitializeUser

    #region private callbacks
    private void OnConnectedStorageCreated( Storage.ConnectedStorage storage, Storage.CreateConnectedStorageOp op )
     {
		 if (op.Success)
		 {
			mConnectedStorage = storage;
			// Set before the Load below, which returns early until this is true.
			isInitialized = true;
        
			if ( mFlags == Storage.ConnectedStorageCreationFlags.None )
			{
				SavingLog( "[User ConnectedStorage created]" );
			}    
			else
			{
				SavingLog( "[On Demand User ConnectedStorage created]" );
			}
			Load();
		 }
		 else
		 {
			SavingLog( "Machine storage failed initialization RESULT: [0x" + op.Result.ToString("X") + "]" );
		 }
     }

    #endregion private callbacks

    #region Delete
    public void Delete()
    {
        SavingLog("attempting save game DELETE from Xbox One");
    }
    #endregion Delete  

    #region Load
    public void Load()
    {
        // Calls made before storage exists are dropped; the creation callback starts the first
        // load itself.
        if(!IsInitialized())
            return;

        SavingLog("attempting save game load from Xbox One");
        
        mReadAsyncMap = Storage.DataMap.Create();

        mReadAsyncMap.AddNewBuffer("StarwhalSave", kBufferSize);
        mConnectedStorage.ReadAsync(mReadAsyncMap, OnSavedGameLoaded);
    }
    #endregion Load  

    #region Save
    public void Save(SaveData newSave)
    {
        Save(newSave, false);
    }

    public void Save(SaveData newSave, bool useDialog)
    {
        // Without storage nothing is written, but OnSaved still fires so UserSaving hides the
        // saving icon.
        if (!IsInitialized())
        {
            OnSaved();
            return;
        }
        byte[] bytes = WriteToBuffer(newSave);

        SavingLog(": attempting a save command from Xbox One");
		// If building or submitting the update throws, the error is only logged and neither
		// OnSaved nor OnLoaded fires.
		try
        {
			mDataToSave = Storage.DataMap.Create();
			mDataToSave.AddOrReplaceBuffer("StarwhalSave", bytes);
			mConnectedStorage.SubmitUpdatesAsync(mDataToSave, null, OnSavedGameSaved);
        }
        catch(Exception ex)
        {
			SavingLog(": error trying to save: " + ex.Message);
			SavingLog(ex.StackTrace);
        }
    }
    #endregion Save

    #region SaveGhost
    public void SaveGhost(int levelID, byte[] ghostData, SaveData newSave)
    {
        // Before storage exists, the ghost is not added to the in-memory save either.
        if(!IsInitialized())
            return;

        #region searching through ghosts
        int foundIndex = newSave.Ghosts.FindIndex(
                                                        delegate(GhostData ghost)
                                                        {
                                                            return ghost.levelID == levelID;
                                                        }
                                                        );

        if (foundIndex >= 0)
        {
            newSave.Ghosts[foundIndex].levelID = levelID;
            newSave.Ghosts[foundIndex].ghostData = ghostData;
            // Also retags an existing ghost as the player's own.
            newSave.Ghosts[foundIndex].ghostType = GhostType.Me;
        }
        else
        {
            // the ghost doesn't exist yet. Let's save out a new one
            newSave.Ghosts.Add(new GhostData(levelID, ghostData, GhostType.Me));
        }

        #endregion searching through ghosts

        Save(newSave);
    }
    #endregion SaveGhost

    #region DoesSaveExist
    public bool DoesSaveExist()
    {
		// Always true, so UserSaving.Load resets here only when forced. A failed read is handled
		// in OnSavedGameLoaded instead.
		return true;
    }
    #endregion DoesSaveExist

    #region ResetSave
    public void ResetSave()
    {
        firstSave = true;
        SaveData newSave = new SaveData();
        Save(newSave, false);
    }
    #endregion ResetSave

    private void ResetCorruption()
    {
        if (ResetUserSave != null)
        {
            ResetUserSave();
        }
    }

    #region callbacks
	#region OnSavedGameSaved
    private void OnSavedGameSaved(Storage.ContainerContext storage, Storage.SubmitDataMapUpdatesAsyncOp op)
    {
		SavingLog(": Game Save returned");
        // isSuccess also requires a Complete status but only feeds the log; the blob query depends
        // on op.Success alone.
        bool isSuccess = op.Success && (op.Status == Storage.ConnectedStorageStatus.Complete);
        SavingLog("  [" + ((isSuccess) ? "PASS" : "FAIL") + "] SAVE: Completed RESULT: [" + op.Result + "] STATUS: [" + op.Status.ToString() + "]\n");
        if (op.Success)
        {
            storage.QueryBlobInfoAsync(String.Empty, QueryBlobInfoReturns);
        }

        // This branch runs whether or not the submit succeeded. After a reset it reloads instead
        // of reporting a save.
        if (firstSave)
        {
            firstSave = false;
            Load();
        }
        else
        {
            OnSaved();
        }
    }
    #endregion OnSavedGameSaved  

    private void QueryBlobInfoReturns(Storage.ContainerContext storage, Storage.BlobInfoQueryAsyncOp op)
    {
        bool isSuccess = op.Success;
        SavingLog("  [" + ((isSuccess) ? "PASS" : "FAIL") + "] BLOB INFO\n");

        if (op.Success)
        {
            // Logs each blob's name and total size, then disposes the query result.
            for (uint i = 0; i < op.Query.Length; ++i )
            {
                Storage.BlobInfo info = op.Query[i];

                SavingLog( "Found Blob " + info.Name + " [" + info.TotalSize + "]\n"  );
            }

            op.Query.Dispose();
        }
    }

    #region OnSavedGameLoaded
    private void OnSavedGameLoaded(Storage.ContainerContext storage, Storage.ReadDataMapAsyncOp op)
    {
		SavingLog(": Game Loaded...");
        bool isSuccess = op.Success;
        SavingLog("  [" + ((isSuccess) ? "PASS" : "FAIL") + "] READASYNC: \"NewBuffer\": [" + ((op.Success) ? "Exists" : "NonExistent") + "] [0x" + op.Result.ToString("X") + "]\n");

        if (op.Success)
        {
            // The times go to ChallengeScoreController before SetData publishes the save.
            byte[] bytes = op.Map.GetBuffer("StarwhalSave");
            SavingLog(": Finished read from buffer - now calling SetTimes");
            SaveData newSaveData = ReadFromBuffer(bytes);
            SavingLog("heading to ChallengeScoreController.Instance.SetTimes(data)");
            ChallengeScoreController.Instance.SetTimes(newSaveData);
            SavingLog("heading to setdata");
            SetData(newSaveData, OnLoaded);

        }
        else if(op.Result != Storage.Storage_Result.STORAGE_INCOMPLETE)
        {
            ResetSave();
        }
    }
    #endregion OnSavedGameLoaded  

    #endregion callbacks

    public void Update()
    {

    }

    List<GhostData> IUserSaving.LoadGhost(int levelID)
    {
        // Forwards to SystemSaving.LoadGhost, which searches UserSaving.GameSaveData.
        return LoadGhost(levelID);
    }

#endregion IUserSaving methods
}
