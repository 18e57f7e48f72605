/*
 * Stores SaveData through the PS4 saved-game plugin, where every command is asynchronous. Save,
 * Load and Delete record lastAction and send a command for the one fixed slot. Results come back
 * through the plugin handlers attached in Initialize, which raise OnSaved or OnLoaded or start
 * recovery. firstSave makes the completion of a reset save reload the blank data. corruptedData
 * makes a failed or cancelled load lead, once a later delete completes, to a blank save.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Sony.PS4.SavedGame;
using static Sony.PS4.SavedGame.Messages;

public class PS4UserSaving : SystemSaving, IUserSaving
{
    /// <summary>
    /// Set by ResetSave, so the next SaveComplete reloads the blank save instead of raising
    /// OnSaved.
    /// </summary>
    private bool firstSave = false;
    /// <summary>
    /// Set when a load fails or is cancelled. The next delete completion consumes it and calls
    /// ResetSave.
    /// </summary>
    private bool corruptedData = false;

    /// <summary>
    /// Tells OnSavedGameCanceled which command was cancelled.
    /// </summary>
    private SaveAction lastAction = SaveAction.Save;

    /// <summary>
    /// Static, so subscribers hear load failures from any instance.
    /// </summary>
    public static event Action ResetUserSave;

    public event Action<SaveData> OnLoaded;

    public event Action OnSaved;

    public event Action OnDeleted;

    public void Update()
    {
        Main.Update();
    }

    /// <summary>
    /// Handlers are attached before Main.Initialise. Calling this twice attaches every handler
    /// twice, so each callback would then run twice.
    /// </summary>
    public void Initialize()
    {
        SavingLog("Initializing PS4 save.");

        Main.OnLog += OnLog;
        Main.OnLogWarning += OnLogWarning;
        Main.OnLogError += OnLogError;

        SaveLoad.OnGameSaved += OnSavedGameSaved;
        SaveLoad.OnGameLoaded += OnSavedGameLoaded;
        SaveLoad.OnGameDeleted += OnSavedGameDeleted;
        SaveLoad.OnCanceled += OnSavedGameCanceled;
        SaveLoad.OnSaveError += OnSaveError;
        SaveLoad.OnLoadError += OnLoadError;
        SaveLoad.OnLoadNoData += OnLoadNoData;

        Main.Initialise();
    }

    public void InitializeUser(int UserID)
    {
    }

    /// <summary>
    /// Deletes the fixed slot without a dialog. OnSavedGameDeleted acts on the result only when
    /// corruptedData is set.
    /// </summary>
    public void Delete()
    {
        lastAction = SaveAction.Delete;

        SaveLoad.SavedGameSlotParams slotParams = new SaveLoad.SavedGameSlotParams();
        SetupParams(ref slotParams);

        SavingLog("attempting save game DELETE from PS4");
        SaveLoad.Delete(slotParams, false);
    }

    /// <summary>
    /// Starts an asynchronous load whose data arrives in OnSavedGameLoaded. An exception thrown
    /// here is only logged, so no OnLoaded follows it.
    /// </summary>
    public void Load()
    {
        lastAction = SaveAction.Load;
        Main.Initialise();   // Yet anotherhack to make sure the save plugin is initialised for sure.

        SaveLoad.SavedGameSlotParams slotParams = new SaveLoad.SavedGameSlotParams();
        SetupParams(ref slotParams);
        slotParams.dirName = "autoSaveData";

        SavingLog("attempting save game load from PS4");
        try
        {
            SaveLoad.LoadGame(slotParams, false);
        }

        catch(Exception e)
        {
            SavingLog("loading error: " + e.Message);
        }
    }

    public void Save(SaveData newSave) { Save(newSave, false); }
    /// <summary>
    /// useDialog is passed to the plugin, while the one-argument overload passes false. Success is
    /// reported through OnSavedGameSaved and failure through OnSaveError.
    /// </summary>
    public void Save(SaveData newSave, bool useDialog)
    {
        lastAction = SaveAction.Save;

        // Save the bytes array - write from the save data object to a byte[] array
        newSave.Log("PS4 SAVE - WRITE TO BUFFER");
        byte[] saveBuffer = WriteToBuffer(newSave);

        SaveLoad.SavedGameSlotParams slotParams = new SaveLoad.SavedGameSlotParams();
        SetupParams(ref slotParams);

        SavingLog(": attempting a save command from PS4");
        try
        {
            SaveLoad.SaveGame(saveBuffer, slotParams, useDialog);
        }

        catch(Exception e)
        {
            SavingLog(": error trying to save: " + e.Message);
            SavingLog(e.StackTrace);
        }
    }

    /// <summary>
    /// Replaces the data of the first stored ghost for levelID, or appends a new ghost typed Me. It
    /// then saves the whole SaveData.
    /// </summary>
    public void SaveGhost(int levelID, byte[] ghostData, SaveData newSave)
    {
        int exisingGhostIndex = newSave.Ghosts.FindIndex(ghost => ghost.levelID == levelID);
        
        if(exisingGhostIndex >= 0)
        {
            newSave.Ghosts[exisingGhostIndex].levelID = levelID;
            newSave.Ghosts[exisingGhostIndex].ghostData = ghostData;
        }
        
        else
        {
            newSave.Ghosts.Add(new GhostData(levelID, ghostData, GhostType.Me));
        }
        
        Save(newSave);
    }

    public bool DoesSaveExist()
    {
        SaveLoad.SavedGameSlotParams slotParams;
        slotParams = new SaveLoad.SavedGameSlotParams();
        SetupParams(ref slotParams);

        // A synchronous check of the same fixed slot.
        uint ret = SaveLoad.Exists(slotParams);
        switch (ret)
        {
            case 0:
                SavingLog(string.Format(": autoSaveData DOES exist"));
                return true;

            // Only this code reads as missing. Any other nonzero code falls to default and counts
            // as existing.
            case 2157903880:
                SavingLog(string.Format(": autoSaveData DOES NOT exist"));
                return false;                

            default:
                SavingLog(string.Format(": autoSaveData Exists returned 0x{0:X} ", ret));
                return true;
        }
    }

    /// <summary>
    /// Writes a fresh SaveData to the slot. If the save succeeds, firstSave chains it into Load; if
    /// it fails, OnSaveError hands the blank data on.
    /// </summary>
    public void ResetSave()
    {
        firstSave = true;

        SaveData save = new SaveData();
        Save(save);
    }

    private void ResetCorruption()
    {
        corruptedData = true;
        if (ResetUserSave != null)
        {
            ResetUserSave();
        }
    }

    /// <summary>
    /// Every command targets this one slot, with a fixed user, directory, file and size.
    /// </summary>
    private void SetupParams(ref SaveLoad.SavedGameSlotParams slotParams)
    {
        slotParams.userId = 0;

        slotParams.titleId = null;
        slotParams.dirName = "autoSaveData";
        slotParams.fileName = "StarwhalSave";
        slotParams.sizeKiB = 10240;   // 10mb save data
        slotParams.title = "Starwhal save";
        slotParams.newTitle = "Starwhal Save title";
        slotParams.subTitle = String.Empty;

        slotParams.iconPath = Application.streamingAssetsPath + "/starwhal_PS4_savedataicon.png";
    }

    private void OnLog(PluginMessage msg)
    {
        SavingLog(": " + msg.Text);
    }

    private void OnLogWarning(PluginMessage msg)
    {
        SavingLog(" WARNING: " + msg.Text);
    }

    private void OnLogError(PluginMessage msg)
    {
        SavingLog(" ERROR OnLogError: " + msg.Text + ". Type: " + msg.type.ToString());
    }

    private void OnSavedGameSaved(PluginMessage msg)
    {
        SavingLog(": Game Save returned Return code " + msg.type);

        // Both branches need an OnSaved subscriber. Without one, firstSave stays set and no reload
        // happens.
        if(msg.type == MessageType.SaveComplete && OnSaved != null)
        {
            if(firstSave)
            {
                firstSave = false;
                Load();
            }
            
            else
            {
                OnSaved();
            }
        }

        // I don't trust this message in the slightest, so we won't really be careful with it.
        else if (msg.type == MessageType.SaveNoSpace)
        {
            SavingLog(": No space message came back after a save command");
        }
    }

    private void OnSavedGameDeleted(PluginMessage msg)
    {
        SavingLog(": Game deleted!");

        // Only a delete that follows a failed or cancelled load rebuilds the save. Other deletes
        // just log.
        if(corruptedData)
        {
            corruptedData = false;
            ResetSave();
        }
    }

    private void OnSavedGameLoaded(PluginMessage msg)
    {
        SavingLog(": Game Loaded...");

        // A null buffer only logs, so the data never reaches SetData.
        byte[] received = SaveLoad.GetLoadedGame();

        if(received != null)
        {
            SavingLog(": Finished read from buffer - now calling SetTimes");
            SaveData data = ReadFromBuffer(received);

            // Challenge times are set before the data goes to SetData along with OnLoaded.
            SingletonBase<ChallengeScoreController>.Instance.SetTimes(data);
            SetData(data, OnLoaded);
        }
        
        else
        {
            SavingLog(" ERROR: No data");
        }
    }

    private void OnSavedGameCanceled(PluginMessage msg)
    {
        SavingLog(": Canceled with message type " + msg.type.ToString());

        // A cancelled load is treated as corrupted data, while a cancelled save is a failed save.
        if(lastAction == SaveAction.Load)
        {
            ResetCorruption();
        }

        else if(lastAction == SaveAction.Save)
        {
            OnSaveError(msg);
        }
    }

    private void OnSaveError(PluginMessage msg)
    {
        // The slot and the save in memory keep their data; a failed reset still ends with its
        // blank data, as its load would.
        SetData(firstSave ? new SaveData() : UserSaving.GameSaveData, OnLoaded);
        // Cleared so that the next successful save raises OnSaved instead of reloading.
        firstSave = false;
        SavingLog(": Failed to save");
    }

    private void OnLoadError(PluginMessage msg)
    {
        // Only flags the data and notifies listeners. The save is rebuilt only if a delete later
        // completes.
        ResetCorruption();
        SavingLog(": Failed to load");
    }
    private void OnLoadNoData(PluginMessage msg)
    {
        // Only logs. Neither OnLoaded nor the corruption reset follows.
        SavingLog(": Nothing to load");
    }

    List<GhostData> IUserSaving.LoadGhost(int levelID)
    {
        // Satisfies the interface by delegating to the non-interface LoadGhost with the same level
        // ID.
        return LoadGhost(levelID);
    }
}
