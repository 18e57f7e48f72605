/*
 * Load returns nothing, so the loaded SaveData arrives through OnLoaded. LoadGhost, by contrast,
 * returns its list of GhostData for a level directly.
 */
using System;
using System.Collections.Generic;

public interface IUserSaving
{
    event Action<SaveData> OnLoaded;
    event Action OnSaved;
    event Action OnDeleted;

    void Initialize();
    void Update();
    void InitializeUser(int userID);
    void Save(SaveData saveData);
    void Load();
    void Delete();
    void SaveGhost(int levelID, byte[] ghostData, SaveData newSave);
    List<GhostData> LoadGhost(int levelID);
    bool DoesSaveExist();
    void ResetSave();
}
