/*
 * Stores the save as one file, starwhal.bin, under Unity's persistent data path, and uses the
 * WiiUSave command for free-space checks and quota flushes. Save serializes through WriteToBuffer,
 * writes the file when enough space is reported and commits it with FlushQuota. Load reads the
 * file back through ReadFromBuffer, pushes times to ChallengeScoreController and publishes the
 * data with SetData. A missing file leads to ResetSave, whose write is followed by a reload.
 * Initialize must run before Save or Load because it sets the file path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class WiiUUserSaving : SystemSaving, IUserSaving
{
    private string path;
    /// <summary>
    /// Set by ResetSave and cleared by the next successful write, which then calls Load instead of
    /// raising OnSaved.
    /// </summary>
    private bool firstSave;

    #region IUserSaving events
    public event Action<SaveData> OnLoaded = delegate { };
    public event Action OnSaved = delegate { };
    public event Action OnDeleted = delegate { };
    #endregion IUserSaving events

    #region IUserSaving methods

    public void Initialize()
    {
        SavingLog("Initializing WiiU save.");
        path = Application.persistentDataPath + "/starwhal.bin";
    }

    #region InitializeUser
    public void InitializeUser(int UserID)
    {

    }
    #endregion InitializeUser

    #region Save
    /// <summary>
    /// Failure cases report through OnLoaded with the data given, not through OnSaved, so the save
    /// in memory stays and a failed reset still ends the boot with defaults.
    /// </summary>
    public void Save(SaveData newSave)
    {
        SavingLog("WiiU saving");
        using (WiiUSAVECommand command = WiiUSave.SaveCommand(WiiUSave.accountNo))
        {
            byte[] bytes = this.WriteToBuffer(newSave);

            // The bytes go to WiiUPlayerPrefsHelper before the space check, so it receives them
            // even when the file is not written.
            WiiUPlayerPrefsHelper.rawData = bytes;
            long freeSpace = 0;
            WiiUSave.FSStatus status = command.GetFreeSpaceSize(ref freeSpace);
            //At least 1MB is needed to save. Take the larger value
            int saveSizeNeed = Mathf.Max(1024 * 1024, bytes.Length);
            if (status == WiiUSave.FSStatus.OK)
            {
                //Verify that the free block size is enough
                if (freeSpace < saveSizeNeed)
                {
                    SavingLog("Not enough free space");
                    OnLoaded(newSave);
                }
                else
                {
                    //Enough space，everythingisfine
                    //(actualchancetosavedata)
                    FileStream fs = new FileStream(path, FileMode.Create);
                    fs.Write(bytes, 0, bytes.Length);
                    fs.Flush();
                    fs.Close(); //NeedFinalize,Commit  PersistentData Directory,Andthereisnointerface
                    //toFinalizeOnDevice，Surprise！
                    status = command.FlushQuota();
                    if (status != WiiUSave.FSStatus.OK)
                    {
                        OnLoaded(newSave);
                    }
                    else if (firstSave)
                    {
                        firstSave = false;
                        Load();
                    }
                    else
                    {
                        OnSaved();
                    }
                }
            }
            else
            {
                //ErrorhandlinginCaseSizecalculationfailure
                OnLoaded(newSave);
            }

        }
    }
    #endregion Save

    #region Load
    public void Load()
    {
        SavingLog("WiiU Loading");

        using (WiiUSAVECommand command = WiiUSave.SaveCommand(WiiUSave.accountNo))
        {
            long freeSpace = 0;
            WiiUSave.FSStatus status = command.GetFreeSpaceSize(ref freeSpace);

            if (status == WiiUSave.FSStatus.OK)
            {
                if (File.Exists(path))
                {
                    SavingLog("Read all bytes from file.");
                    byte[] bytes = File.ReadAllBytes(path);
                    SaveData data = ReadFromBuffer(bytes);
                    ChallengeScoreController.Instance.SetTimes(data);
                    SetData(data, OnLoaded);
                }
                else
                {
                    SavingLog("File doesn't exist");
                    // ResetSave writes a default save and then loads it, which ends in OnLoaded.
                    ResetSave();
                }
                status = command.FlushQuota();
            }
            else
            {
                // When free space can't be queried, a default save is published so the boot still
                // completes.
                SetData(new SaveData(), OnLoaded);
            }
        }
    }
    #endregion Load

    #region Delete
    public void Delete()
    {
    }
    #endregion Delete

    #region SaveGhost
    /// <summary>
    /// Overwrites the data of the first ghost with this level ID, or appends a new one, then saves
    /// the whole save. newSave is dereferenced, so callers must pass a save, as UserSaving does.
    /// </summary>
    public void SaveGhost(int levelID, byte[] ghostData, SaveData newSave = null)
    {
        Debug.Log("Saving out level id " + levelID + " with bytes " + ghostData.Length);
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
        }
        else
        {
            // the ghost doesn't exist yet. Let's save out a new one
            newSave.Ghosts.Add(new GhostData(levelID, ghostData, GhostType.Me));
        }

        Save(newSave);
    }
    #endregion SaveGhost

    #region DoesSaveExist
    public bool DoesSaveExist()
    {
        SavingLog("Checking DoesSaveExist");
        string path = Application.persistentDataPath + "/starwhal.bin";
        if (File.Exists(path))
        {
            // Opening and closing the file also confirms it can be opened. Any exception from
            // FileStream reaches the caller.
            FileStream _stream = new FileStream(path, FileMode.Open);
            _stream.Close();
            return true;
        }
        else
        {
            return false;
        }
    }
    #endregion DoesSaveExist

    #region ResetSave
    public void ResetSave()
    {
        firstSave = true;
        SaveData newSave = new SaveData();
        Save(newSave);
    }
    #endregion ResetSave

    public void Update()
    {

    }

    List<GhostData> IUserSaving.LoadGhost(int levelID)
    {
        // Forwards to SystemSaving.LoadGhost, which reads UserSaving.GameSaveData and not the
        // file.
        return LoadGhost(levelID);
    }

    #endregion IUserSaving methods
}
