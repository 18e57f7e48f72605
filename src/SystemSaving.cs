/*
 * Turns a SaveData into a flat little-endian binary block and back, and serves ghost lookups from
 * the in-memory save held by UserSaving. WriteToBuffer writes options, ghosts, high scores, level
 * versions and stats in that order. ReadFromBuffer reads the same order, with the level versions
 * read inside ReadHighScores. Platform backends derive from this class: they call WriteToBuffer
 * before storing bytes, and after reading they call ReadFromBuffer and then SetData, which
 * publishes the result to UserSaving and to the backend's load callback.
 */
using System;
using System.IO;
using System.Collections.Generic;

using UnityEngine;

public class SystemSaving
{
    /// <summary>
    /// Starting capacity of the write stream in bytes (10240). Larger saves still fit because the
    /// stream grows.
    /// </summary>
    protected const int kSaveDataMaxSize = 1024 * 10;

    public SystemSaving()
    {
    }

    #region ghost
    /// <summary>
    /// Returns a list holding at most the first ghost whose level ID matches, or an empty list. It
    /// reads UserSaving.GameSaveData, so a save must already be loaded.
    /// </summary>
    public List<GhostData> LoadGhost(int levelID)
    {
        int foundIndex = UserSaving.GameSaveData.Ghosts.FindIndex(
                                                        delegate(GhostData ghost)
                                                        {
                                                            return ghost.levelID == levelID;
                                                        }
                                                        );
        Debug.Log("SystemSaving.LoadGhost() - foundIndex: " + foundIndex + ". Number of ghosts: " + UserSaving.GameSaveData.Ghosts.Count);
        List<GhostData> returnGhosts = new List<GhostData>();
        if (foundIndex >= 0)
        {
            returnGhosts.Add(UserSaving.GameSaveData.Ghosts[foundIndex]);
        }
        Debug.Log("SystemSaving.LoadGhost() - returnghosts found - " + returnGhosts.Count);
        return returnGhosts;
    }
    #endregion

    public byte[] WriteToBuffer(SaveData saveData)
    {
        MemoryStream memoryStream = new MemoryStream(kSaveDataMaxSize);
        BinaryWriter writer = new BinaryWriter(memoryStream);

        WriteOptionData(saveData, writer);

        WriteGhostData(saveData, writer);

        WriteHighScores(saveData, writer);

        WriteLevelVersions(saveData, writer);

        WriteStats(saveData, writer);

        writer.Close();

        // GetBuffer returns the stream's whole internal array, so its length is the capacity (at
        // least 10240 bytes) and not the bytes written. The reader stops after the counted fields,
        // so the zero tail is never read.
        return memoryStream.GetBuffer();
    }

    private static void WriteLevelVersions(SaveData saveData, BinaryWriter writer)
    {
        // writes out level versions
        foreach (KeyValuePair<int, int> pair in saveData.LevelVersions)
        {
            // Only the values are written, with no count or key. The reader pairs them in order
            // with the level IDs it has just read from the high scores, so LevelVersions must hold
            // one entry per high score in the same order.
            writer.Write((byte)pair.Value);
        }
    }

    private static void WriteStats(SaveData saveData, BinaryWriter writer)
    {
        // Counts, keys and level IDs are stored as single bytes, so only 0 to 255 survive; a key
        // of 300 would come back as 44. Each stat then takes 5 bytes.
        writer.Write((byte)saveData.Stats.Count);

        foreach (KeyValuePair<int, int> pair in saveData.Stats)
        {
            writer.Write((byte)pair.Key);
            writer.Write(pair.Value);
        }
    }

    private static void WriteHighScores(SaveData saveData, BinaryWriter writer)
    {
        writer.Write((byte)saveData.HighScores.Count);

        foreach (KeyValuePair<int, int> pair in saveData.HighScores)
        {
            // 1 - writes out the level ID
            writer.Write((byte)pair.Key);
            // 4 - writes out the time
            writer.Write(pair.Value);
        }
    }

    #region ghosts
    private void WriteGhostData(SaveData saveData, BinaryWriter writer)
    {
        SavingLog("saving out " + ((byte)saveData.Ghosts.Count) + " ghosts");

        //byte save
        writer.Write((byte)saveData.Ghosts.Count);

        foreach (GhostData ghost in saveData.Ghosts)
        {
            SavingLog("saving out a ghost for levelID " + ghost.levelID + ", bytes:" + (ghost.ghostData.Length));
            // 1 - Level ID
            writer.Write((byte)ghost.levelID);
            // write out how many bytes of data there are
            writer.Write(ghost.ghostData.Length);
            // this is variable
            writer.Write(ghost.ghostData);
        }
    }
    #endregion

    #region options
    /// <summary>
    /// The option block is a fixed 27 bytes: seven 1-byte booleans, then an int, two floats, the
    /// language as an int and a last float. ReadGameOptions must read the same fields in the same
    /// order.
    /// </summary>
    private static void WriteOptionData(SaveData saveData, BinaryWriter writer)
    {
        // 1 pause allow, 1 slowmo allow, 1 camera shake allow, 1 screen effest allow, 1 ghosts allow, 1 fullscreen on/off, 1 Enable XInput
        writer.Write(saveData.AllowPause);
        writer.Write(saveData.AllowSlowmo);
        writer.Write(saveData.AllowCameraShake);
        writer.Write(saveData.AllowScreenEffects);
        writer.Write(saveData.AllowGhosts);

        writer.Write(saveData.IsFullScreen);
        writer.Write(saveData.EnableXInput);
        // 4 int
        writer.Write(saveData.InGameGUILayout);
        // 4 float
        writer.Write(saveData.MusicVolume);
        // 4 float
        writer.Write(saveData.SFXVolume);
        // Language
        writer.Write((Int32)saveData.Language);
        // 4 float
        writer.Write(saveData.GhostAlpha);
    }

    #endregion options




    // loading
    protected SaveData ReadFromBuffer(byte[] buffer)
    {
        SaveData newSave = new SaveData();
        // An empty buffer yields a default SaveData without creating a reader.
        if (buffer.Length <= 0)
        {
            return newSave;
        }
        MemoryStream memoryStream = new MemoryStream(buffer);
        using (BinaryReader _reader = new BinaryReader(memoryStream))
        {
            _reader.BaseStream.Position = 0;

            // 1 - read the settings
            ReadGameOptions(newSave, _reader);

            // 1 ghosts
            ReadGhosts(newSave, _reader);

            // ?? - read the high scores
            ReadHighScores(newSave, _reader);

            //??- read the stats
            ReadStats(newSave, _reader);

        }
        return newSave;
    }

    private static void ReadStats(SaveData newSave, BinaryReader _reader)
    {
        int statCount = _reader.ReadByte();
        for (int i = 0; i < statCount; ++i)
        {
            // C# evaluates arguments left to right, so the key byte is read before the 4-byte
            // value.
            newSave.Stats.Add(_reader.ReadByte(), _reader.ReadInt32());
        }
    }

    #region read
    private static void ReadHighScores(SaveData newSave, BinaryReader _reader)
    {
        int highScoreCount = _reader.ReadByte();
        // The IDs are kept so the version bytes that follow the high scores can be keyed to them.
        List<int> levelIDs = new List<int>();

        for (int i = 0; i < highScoreCount; ++i)
        {
            int levelID = _reader.ReadByte();
            int highScore = _reader.ReadInt32();
            newSave.HighScores.Add(levelID, highScore);
            levelIDs.Add(levelID);
        }

        foreach (int id in levelIDs)
        {
            newSave.LevelVersions.Add(id, _reader.ReadByte());
        }
    }

    private void ReadGhosts(SaveData newSave, BinaryReader _reader)
    {
        // 1 - read how many ghosts there are
        int ghostCount = _reader.ReadByte();
        //loop till reach ghost count
        SavingLog(": reading ghosts. Count:" + (ghostCount));
        for (int i = 0; i < ghostCount; ++i)
        {
            // 1 - read the level ID
            byte levelID = _reader.ReadByte();
            SavingLog(": levelID - " + levelID);
            // read how many bytes are in this ghost.
            Int32 byteCount = _reader.ReadInt32();
            SavingLog(": Byte count: " + byteCount);
            // read the raw data of the ghost
            GhostData ghost = new GhostData(levelID, _reader.ReadBytes(byteCount), GhostType.Me);
            ghost.ghostType = GhostType.Me;
            newSave.Ghosts.Add(ghost);
        }
    }

    private static void ReadGameOptions(SaveData newSave, BinaryReader _reader)
    {
        // 1 read in the values
        newSave.AllowPause = _reader.ReadBoolean();
        newSave.AllowSlowmo = _reader.ReadBoolean();
        newSave.AllowCameraShake = _reader.ReadBoolean();
        newSave.AllowScreenEffects = _reader.ReadBoolean();
        newSave.AllowGhosts = _reader.ReadBoolean();
        newSave.IsFullScreen = _reader.ReadBoolean();
        newSave.EnableXInput = _reader.ReadBoolean();
        // 4 read in the integer
        newSave.InGameGUILayout = _reader.ReadInt32();
        // 4 float
        newSave.MusicVolume = _reader.ReadSingle();
        // 4 float
        newSave.SFXVolume = _reader.ReadSingle();
        // 4 Language
        newSave.Language = (InterfaceLanguage)_reader.ReadInt32();
        // 4 float
        newSave.GhostAlpha = _reader.ReadSingle();

    }
    #endregion read








    protected void SetData(SaveData data, Action<SaveData> onLoadedEvent)
    {
        // The data becomes the global in-memory save before the callback fires, so listeners
        // already see it through UserSaving.GameSaveData.
        UserSaving.GameSaveData = data;
        if (onLoadedEvent != null)
        {
            onLoadedEvent(data);
        }
    }

    protected void SavingLog(string message)
    {
        // GetType gives the runtime type, so a derived backend logs under its own class name.
        Debug.Log("*" + GetType() + "* " + message);
    }
}
