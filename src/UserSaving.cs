/*
 * Exposes the game's saving as static calls that forward to one platform backend chosen by
 * Initialize. Initialize picks the backend, subscribes to its loaded, saved and deleted events,
 * then initializes it; after that, Save, Load, SaveGhost, LoadGhost, Delete and Update pass
 * straight through. Save and Load show the saving icon, and the backend's OnSaved or OnLoaded
 * hides it again. OnLoaded also stores the data as GameSaveData and raises the listeners
 * registered through RegisterOnGameSaveLoaded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UserSaving
{
    /// <summary>
    /// Set by Initialize. Every public entry except InitializeUser returns early while it is null.
    /// </summary>
    static IUserSaving _CurrentSavingSystem;

    #region
    static event Action _OnSaveLoaded;
    #endregion

    #region static properies
    static bool saveBusy;
    public static bool SaveBusy
    {
        get
        {
            return UserSaving.saveBusy;
        }
        set
        {
            UserSaving.saveBusy = value;
        }
    }

    #region GameSaveData
    static SaveData gameSaveData = null;
    public static SaveData GameSaveData
    {
        get
        {
            return UserSaving.gameSaveData;
        }
        set
        {
            UserSaving.gameSaveData = value;
        }
    }
    #endregion

    #region SavingIcon
    static GameObject savingIcon = null;
    public static GameObject SavingIcon
    {
        get
        {
            return savingIcon;
        }
        set
        {
            savingIcon = value;
        }
    }
    #endregion savingIcon

    #endregion static properties

    #region events

    #region OnGameSaveLoaded
    public static void RegisterOnGameSaveLoaded(Action onSaveLoaded)
    {
        _OnSaveLoaded += onSaveLoaded;
    }
    public static void UnregisterOnGameSaveLoaded(Action onSaveLoaded)
    {
        _OnSaveLoaded -= onSaveLoaded;
    }
    #endregion OnGameSaveLoaded
    #endregion events

    /// <summary>
    /// The backend of the current platform, so HasSavingSystem is true after Initialize.
    /// </summary>
    private static void SetSavingSystemType()
    {
        switch (PlatformController.GetCurrentPlatform())
        {
            case CustomRuntimePlatforms.Standalone: _CurrentSavingSystem = new StandaloneUserSaving(); return;
            case CustomRuntimePlatforms.PS3: _CurrentSavingSystem = new PlayerPrefsSaving(); return;
            case CustomRuntimePlatforms.PS4: _CurrentSavingSystem = new PS4UserSaving(); return;
            case CustomRuntimePlatforms.XBox: _CurrentSavingSystem = new XboxOneUserSaving(); return;
        }
        // Any platform not matched above falls through to the WiiU backend, so a backend is always
        // assigned.
        _CurrentSavingSystem = new WiiUUserSaving();
    }

    public static void Initialize()
    {
        SetSavingSystemType();

        if (HasSavingSystem())
        {
            Debug.Log("setting save system callbacks");
            _CurrentSavingSystem.OnLoaded += _CurrentSavingSystem_OnLoaded;
            _CurrentSavingSystem.OnSaved += _CurrentSavingSystem_OnSaved;
            _CurrentSavingSystem.OnDeleted += _CurrentSavingSystem_OnDeleted;

            // Clears any earlier save so nothing reads stale data before the backend reports its
            // load.
            gameSaveData = null;
        }

        if (_CurrentSavingSystem != null)
        {
            _CurrentSavingSystem.Initialize();
        }
    }

    public static void InitializeUser(int userID)
    {
        // Unlike the other entries this has no backend check, so Initialize must run first.
        _CurrentSavingSystem.InitializeUser(userID);
    }

    static void _CurrentSavingSystem_OnDeleted()
    {
        UserSavingLog("starting _CurrentSavingSystem_OnDeleted");
    }

    static void _CurrentSavingSystem_OnSaved()
    {
        UserSavingLog("Firing UserSaving._CurrentSavingSystem_Onsaved()");
        HideSavingIcon();
    }

    static void _CurrentSavingSystem_OnLoaded(SaveData save)
    {
        UserSavingLog("starting _CurrentSavingSystem_OnLoaded");
        // Stores the loaded data before hiding the icon and notifying the registered listeners.
        gameSaveData = save;

        HideSavingIcon();
        Debug.Log("_OnSaveLoaded != null"+ (_OnSaveLoaded != null));
        if (_OnSaveLoaded != null)
            _OnSaveLoaded();
    }
    #region main methods

    public static void Save()
    {
        UserSavingLog("starting Save");
        if (!HasSavingSystem())
            return;

        SaveBusy = true;
        ShowSavingIcon();
        // Passes the shared in-memory save. The backend serializes it and later raises OnSaved or
        // OnLoaded, and either one hides the icon.
        _CurrentSavingSystem.Save(gameSaveData);
    }

    private static void UserSavingLog(string text)
    {
        Debug.Log("*UserSaving* - " + text);
    }

    public static void SaveGhost(int levelID, byte[] ghostData)
    {
        UserSavingLog("starting SaveGhost");
        if (!HasSavingSystem())
            return;

        // The backend gets the shared save so it can update the ghost in place before saving it.
        _CurrentSavingSystem.SaveGhost(levelID, ghostData, gameSaveData);
    }

    public static List<GhostData> LoadGhost(int levelID)
    {
        UserSavingLog("starting LoadGhost");
        if (!HasSavingSystem())
            return new List<GhostData>();

        UserSavingLog("Have save system. Now going to LoadGhost");
        return _CurrentSavingSystem.LoadGhost(levelID);
    }

    public static void Update()
    {
        if (!HasSavingSystem())
            return;

        _CurrentSavingSystem.Update();
    }

    public static void Delete()
    {
        UserSavingLog("starting Delete");
        if (!HasSavingSystem())
            return;

        _CurrentSavingSystem.Delete();
    }

    public static void Load(bool forceReset = false)
    {
        UserSavingLog("starting Load - force reset:" + forceReset);
        if (!HasSavingSystem())
            return;

        ShowSavingIcon();
        // Example: with forceReset true the backend resets even when a save exists. With false it
        // resets only when DoesSaveExist returns false.
        if (_CurrentSavingSystem.DoesSaveExist() && !forceReset)
            _CurrentSavingSystem.Load();
        else
        {
            Debug.Log("*Save does not exist. Resetting*");
            _CurrentSavingSystem.ResetSave();
        }
    }
    #endregion main methods

    #region saving icon

    private static void HideSavingIcon()
    {
        UserSavingLog("starting HideSavingIcon");
        // SavingIcon must already be assigned before any save or load runs; UserSavingInitializer
        // assigns it in Awake.
        SavingIcon.SetActive(false);
    }

    private static void ShowSavingIcon()
    {
        UserSavingLog("starting ShowSavingIcon");
        SavingIcon.SetActive(true);
    }
    #endregion saving icon

    private static bool HasSavingSystem()
    {
        return _CurrentSavingSystem != null;
    }
}
