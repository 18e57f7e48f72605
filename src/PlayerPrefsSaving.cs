/*
 * Stores SaveData synchronously in Unity PlayerPrefs, one fixed key per setting plus a time key
 * and a version key per level. Save writes the fields and raises OnSaved before returning. Load
 * reads every key with defaults, fills scores for each known level, updates
 * ChallengeScoreController, and then raises OnLoaded. Ghosts and Stats are not written here: the
 * ghost methods are virtual stubs for subclasses.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerPrefsSaving : IUserSaving
{    
    public event System.Action<SaveData> OnLoaded;

    public event System.Action OnSaved;

    public event System.Action OnDeleted;

    public void Initialize() { }

    public void Update() { }

    public void InitializeUser(int UserID) { }

    public void Save(SaveData saveData)
    {
        //Boolean values
        PlayerPrefsX.SetBool("AllowPause", saveData.AllowPause);
        PlayerPrefsX.SetBool("AllowSlowmo", saveData.AllowSlowmo);
        PlayerPrefsX.SetBool("AllowCameraShake", saveData.AllowCameraShake);
        PlayerPrefsX.SetBool("AllowScreenEffects", saveData.AllowScreenEffects);
        PlayerPrefsX.SetBool("AllowGhosts", saveData.AllowGhosts);
        PlayerPrefsX.SetBool("IsFullScreen", saveData.IsFullScreen);
        PlayerPrefsX.SetBool("EnableXInput", saveData.EnableXInput);

        //integer values
        PlayerPrefs.SetInt("InGameGUILayout", saveData.InGameGUILayout);

        //float values
        PlayerPrefs.SetFloat("MusicVolume", saveData.MusicVolume);
        PlayerPrefs.SetFloat("SFXVolume", saveData.SFXVolume);

        // Language
        PlayerPrefs.SetInt("DisplayLanguage", (int)saveData.Language);

        // GhostAlpha
        PlayerPrefs.SetFloat("GhostAlpha", saveData.GhostAlpha);
		
        // Times are stored in seconds under each level's system name, so 65432 ms becomes 65.432.
        // Every high-score ID needs a LevelVersions entry, or the indexer throws
        // KeyNotFoundException.
        foreach(var pair in saveData.HighScores)
        {
            ChallengeLevelStoredData levelData = ChallengeLevelManager.GetLevelFromID(pair.Key);
            PlayerPrefs.SetFloat(levelData.systemName, pair.Value * 0.001f);
            PlayerPrefs.SetInt(levelData.systemName+"_version", saveData.LevelVersions[pair.Key]);
        }

        // Saved
        if(this.OnSaved != null)
        {
            this.OnSaved();
        }
    }

    /// <summary>
    /// The defaults match the SaveData constructor except Language, which falls back to English
    /// instead of the system default.
    /// </summary>
    public void Load()
    {
        SaveData saveData = new SaveData();

        //Boolean values
        saveData.AllowPause = PlayerPrefsX.GetBool("AllowPause", true);
        saveData.AllowSlowmo = PlayerPrefsX.GetBool("AllowSlowmo",true);
        saveData.AllowCameraShake = PlayerPrefsX.GetBool("AllowCameraShake",true);
        saveData.AllowScreenEffects = PlayerPrefsX.GetBool("AllowScreenEffects", true);
        saveData.AllowGhosts = PlayerPrefsX.GetBool("AllowGhosts", true);
        saveData.IsFullScreen = PlayerPrefsX.GetBool("IsFullScreen", true);
        saveData.EnableXInput = PlayerPrefsX.GetBool("EnableXInput", false);

        //integer values
        saveData.InGameGUILayout = PlayerPrefs.GetInt("InGameGUILayout", 0);

        //float values
        saveData.MusicVolume = PlayerPrefs.GetFloat("MusicVolume", 1);
        saveData.SFXVolume = PlayerPrefs.GetFloat("SFXVolume", 1);

        // Language
        saveData.Language = (InterfaceLanguage)PlayerPrefs.GetInt("DisplayLanguage", (int)InterfaceLanguage.English);

        // GhostAlpha
        saveData.GhostAlpha = PlayerPrefs.GetFloat("GhostAlpha", 0.3f);

		//Scores
		foreach (string systemName in ChallengeLevelManager.GetAllLevelSystemNames()) {
            ChallengeLevelStoredData levelData = ChallengeLevelManager.GetLevelFromSysName(systemName);
			// A level with no stored time reads -1 and becomes -1000. RoundToInt absorbs float
			// error, so 65.432 comes back as 65432. Every known level gets an entry, whether
			// stored or not.
			saveData.HighScores.Add(levelData.id, Mathf.RoundToInt(PlayerPrefs.GetFloat(systemName, -1) * 1000));
            saveData.LevelVersions.Add(levelData.id, PlayerPrefs.GetInt(systemName + "_version", -1));
        }
        // Times are pushed to the controller before OnLoaded fires.
        ChallengeScoreController.Instance.SetTimes(saveData);

        // Loaded
        if(this.OnLoaded != null)
        {
            this.OnLoaded(saveData);
        }
    }

    public void Delete()
    {
        ResetSave();
    }

    /// <summary>
    /// Empty here, so this class keeps no ghosts. Subclasses override these to store them
    /// elsewhere.
    /// </summary>
    public virtual void SaveGhost(int levelID, byte[] ghostData, SaveData newSave = null) { }

    public virtual List<GhostData> LoadGhost(int levelID)
    {
        return new List<GhostData>();
    }
    

    /// <summary>
    /// Always true, because Load falls back to a default for every missing key.
    /// </summary>
    public bool DoesSaveExist()
    {
        return true;
    }

    /// <summary>
    /// DeleteAll also removes any PlayerPrefs keys this class never writes.
    /// </summary>
    public void ResetSave()
    {
        // Delete all player prefs. Replace with custom function if necessary
        PlayerPrefs.DeleteAll();
    }

}
