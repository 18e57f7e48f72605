/*
 * A plain container for settings, ghosts, per-level best times and versions, and stats. The
 * constructor fills in the defaults that a reset save writes. High scores are kept as whole
 * milliseconds keyed by level ID, and two helpers convert them from and to seconds. Log dumps
 * every field and entry to the Unity console.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

public class SaveData
{
    public bool AllowPause;
    public bool AllowSlowmo;
    public bool AllowCameraShake;
    public bool AllowScreenEffects;
    public bool AllowGhosts;
    public bool IsFullScreen;
    public bool EnableXInput;
    public int InGameGUILayout;
    public float MusicVolume;
    public float SFXVolume;
    public InterfaceLanguage Language;
    public float GhostAlpha;
    public List<GhostData> Ghosts;
    /// <summary>
    /// Maps level ID to best time in whole milliseconds.
    /// </summary>
    public Dictionary<int, int> HighScores;
    /// <summary>
    /// Maps level ID to version. PlayerPrefsSaving.Save expects a key here for every HighScores
    /// key.
    /// </summary>
    public Dictionary<int, int> LevelVersions;
    /// <summary>
    /// Keyed by the integer value of a StatName, as Log casts each key back.
    /// </summary>
    public Dictionary<int, int> Stats;

    public SaveData()
    {
        AllowPause = true;
        AllowSlowmo = true;
        AllowCameraShake = true;
        AllowScreenEffects = true;
        AllowGhosts = true;
        IsFullScreen = true;
        EnableXInput = false;
        InGameGUILayout = 0;
        MusicVolume = 1f;
        SFXVolume = 1f;
        // Unlike the other defaults, this depends on the system language when the object is built.
        Language = Localization.GetSystemDefaultLanguage();
        GhostAlpha = 0.30f;
        Ghosts = new List<GhostData>();
        HighScores = new Dictionary<int, int>();
        LevelVersions = new Dictionary<int, int>();
        Stats = new Dictionary<int, int>();
    }

    /// <summary>
    /// Replaces all scores. Seconds are scaled to milliseconds and truncated, so 12.3456 becomes
    /// 12345. The key is the id that the level manager returns for pair.Key, and Add throws if two
    /// entries map to one id.
    /// </summary>
    public void SetHighScoresFromFloats(Dictionary<int, float> challengeModeTimes)
    {
        HighScores.Clear();
        foreach (KeyValuePair<int, float> pair in challengeModeTimes)
        {
            ChallengeLevelStoredData levelData = ChallengeLevelManager.GetLevelFromID(pair.Key);
            HighScores.Add(levelData.id, (int)(pair.Value * 1000));
        }
    }

    /// <summary>
    /// Returns a new dictionary, so edits to it leave HighScores alone. For example, 65432 becomes
    /// 65.432 and -1000 becomes -1.
    /// </summary>
    public Dictionary<int, float> GetHighScoreFloats()
    {
        Dictionary<int, float> floatHighScores = new Dictionary<int, float>();
        foreach( KeyValuePair<int, int> iScore in HighScores)
        {
            floatHighScores.Add(iScore.Key, iScore.Value * .001f);
        }
        return floatHighScores;
    }

    public void Log(string prefix = "")
    {
        UnityEngine.Debug.Log(prefix + " \n ~~~~~~~STARTING SAVE DATA LOG~~~~~~~");

        // Boolean Options
        UnityEngine.Debug.Log("Allow Pause: " + AllowPause);
        UnityEngine.Debug.Log("Allow slow mo: " + AllowSlowmo);
        UnityEngine.Debug.Log("Allow camera shake: " + AllowCameraShake);
        UnityEngine.Debug.Log("Allow screen effects: " + AllowScreenEffects);
        UnityEngine.Debug.Log("Allow ghosts: " + AllowGhosts);
        UnityEngine.Debug.Log("Is full screen: " + IsFullScreen);
        UnityEngine.Debug.Log("Enable XInput: " + EnableXInput);

        // Int Options
        UnityEngine.Debug.Log("In game GUI Layout " + InGameGUILayout);

        // Float Options
        UnityEngine.Debug.Log("Music Volume" + MusicVolume);
        UnityEngine.Debug.Log("SFX Volume " + SFXVolume);

        // Enumeration Options
        UnityEngine.Debug.Log("Language " + Language.ToString());

        // Ghost Stuffs
        UnityEngine.Debug.Log("Ghost Alpha " + GhostAlpha);
        UnityEngine.Debug.Log("Ghosts. Ghost count:" + Ghosts.Count);
        foreach (GhostData ghost in Ghosts)
        {
            UnityEngine.Debug.Log("--ghost: bytes:" + ghost.ghostData.Length + ". levelID: " + ghost.levelID);
        }

        // High scores
        UnityEngine.Debug.Log("High Scores. count:" + HighScores.Count);
        foreach (KeyValuePair<int, int> pair in HighScores)
        {
            UnityEngine.Debug.Log("--score: levelID:" + pair.Key + ". score: " + pair.Value);
        }

        // Level versions
        UnityEngine.Debug.Log("Level versions. count:" + LevelVersions.Count);
        foreach (KeyValuePair<int, int> pair in LevelVersions)
        {
            UnityEngine.Debug.Log("--score: levelID:" + pair.Key + ". version: " + pair.Value);
        }

        UnityEngine.Debug.Log("Stats. count:" + Stats.Count);
        foreach (KeyValuePair<int, int> stat in Stats)
        {
            // Prints both the raw key and its StatName name.
            UnityEngine.Debug.Log("--Stat (" + stat.Key + "): " + ((StatName)stat.Key) + ". value: " + stat.Value);
        }

        UnityEngine.Debug.Log("~~~~~~~~~~ END SAVE DATA LOG ~~~~~~~~~~~~");
    }

}
