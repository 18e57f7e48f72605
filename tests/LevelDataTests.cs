/*
 * Tests level data two ways: building a level scene from block XML through the program's xmllevel
 * command, and writing, reading and encrypting the challenge-level collection with
 * XmlLevelStorage. The two build tests start a fresh standalone game with Game.Start. The storage
 * tests only reset the engine and point its data folder at a Data folder under the persistent data
 * path, so that Resources.Load reads the files the storage has just written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class LevelDataTests
{
    /// <summary>
    /// Creates Data/Resources/ChallengeMode and makes it the engine's data path. The storage writes
    /// and Resources.Load reads then meet in one folder, and the tests build file paths from the
    /// returned root.
    /// </summary>
    private static string NewDataPath()
    {
        string path = Path.Combine(Application.persistentDataPath, "Data");
        Directory.CreateDirectory(Path.Combine(path, "Resources", "ChallengeMode"));
        EngineHost.DataPath = path;
        return path;
    }

    /// <summary>A level's XML with each rotation given by the Quaternion's fields x, y, z, w: block i at (2i, i, 0), turned i * 90 degrees about z.</summary>
    private static string LevelXml(params BlockType[] types)
    {
        // Each entry ends the z element and opens w, so the loop only adds the closing w tag.
        // Index i picks 0, 90 or 180 degrees about z, so LevelXml takes at most three block types.
        string[] zw = { "0</z><w>1", "0.7071068</z><w>0.7071068", "1</z><w>0" };
        string blocks = "";
        for (int i = 0; i < types.Length; i++)
        {
            // For i = 2 this writes position (4, 2, 0) and rotation (0, 0, 1, 0), which is the
            // 180-degree turn that LD1 checks.
            blocks += "<LevelBlock><_BlockPosition><x>" + i * 2 + "</x><y>" + i + "</y><z>0</z></_BlockPosition><_BlockRotation><x>0</x><y>0</y><z>"
                + zw[i] + "</w></_BlockRotation><_BlockType>" + types[i] + "</_BlockType></LevelBlock>";
        }
        return "<LevelXMLInfo><_BlockData>" + blocks + "</_BlockData></LevelXMLInfo>";
    }

    /// <summary>The program's xmllevel command on a file holding xml: the level it builds.</summary>
    private static Transform BuildLevel(string xml)
    {
        // The file sits at a fixed path under the persistent data folder, and each call overwrites
        // it.
        string file = Path.Combine(Application.persistentDataPath, "Level.xml");
        File.WriteAllText(file, xml);
        // The command is called the way the program's command table calls it, with the command
        // name as the first argument and the file path as the second.
        Program.Commands["xmllevel"](new[] { "xmllevel", file });
        // The command builds the level under a root named XmlLevel, and the blocks are that root's
        // children.
        return GameObject.Find("XmlLevel").transform;
    }

    [Fact]
    public void LD1_LevelIsBuiltFromItsXmlAtTheSavedPlaces()
    {
        Game.Start(CustomRuntimePlatforms.Standalone);
        Transform level = BuildLevel(LevelXml(BlockType.Block, BlockType.RoundedCorner, BlockType.RoundedNub));

        Assert.Equal(new[] { "Block(Clone)", "RoundedCorner(Clone)", "RoundedNub(Clone)" },
            new[] { level.GetChild(0).name, level.GetChild(1).name, level.GetChild(2).name });
        // The count is 4 because GetComponentsInChildren includes the root's own transform. That
        // gives 1 root plus 3 blocks, so the blocks carry no child transforms.
        Assert.Equal(4, level.GetComponentsInChildren<Transform>().Length);
        Assert.Equal(new Vector3(4f, 2f, 0f), level.GetChild(2).position);
        // The last argument compares to 3 decimal places, which absorbs the float error in the
        // quaternion's conversion to Euler angles.
        Assert.Equal(180f, level.GetChild(2).rotation.eulerAngles.z, 3);
    }

    [Fact]
    public void UnreadableLevelXmlIsLoggedAndBuildsNothing()
    {
        Game.Start(CustomRuntimePlatforms.Standalone);
        List<string> errors = new List<string>();
        // Keeps every log entry whose kind is anything other than a plain "Log".
        EngineHost.Log += (kind, text) => { if (kind != "Log") errors.Add(text); };

        // The XML is cut off before its elements close, so it can't be parsed.
        Transform level = BuildLevel("<LevelXMLInfo><_BlockData>");

        // Only the root's own transform is left, so no block was built.
        Assert.Single(level.GetComponentsInChildren<Transform>());
        Assert.Contains(errors, e => e.StartsWith("Couldn't load levels."));
    }

    [Fact]
    public void LevelsXmlIsWrittenEncryptedAndReadBack()
    {
        // Only the engine is reset here. These tests touch no game flow, so they skip Game.Start.
        EngineHost.Reset();
        string folder = Path.Combine(NewDataPath(), "Resources", "ChallengeMode");
        ChallengeLevelStoredData stored = new ChallengeLevelStoredData { id = 7, systemName = "CH_TEST", title = "Test", version = 3 };
        stored.medalTimes.gold = 12;
        ChallengeGroupStoredData group = new ChallengeGroupStoredData();
        group.levels.Add(stored);
        ChallengeLevelCollection collection = new ChallengeLevelCollection();
        collection.ChallengeTypes.Add(new ChallengeTypeStoredData { id = 1, groups = { group } });
        XmlLevelStorage storage = new GameObject("Storage").AddComponent<XmlLevelStorage>();

        storage.SerializeToXML(collection);
        // The asset is loaded again from the data folder, so reading goes through the file that
        // SerializeToXML just wrote rather than through anything in memory.
        storage.serializedLevelsDB = Resources.Load("ChallengeMode/SerializedLevelsDB") as TextAsset;
        ChallengeLevelStoredData read = storage.DeserializeXML().ChallengeTypes[0].groups[0].levels[0];
        Assert.Equal(new object[] { 7, "CH_TEST", 3, 12 }, new object[] { read.id, read.systemName, read.version, read.medalTimes.gold });

        storage.EncryptLevelFile();
        string xml = File.ReadAllText(Path.Combine(folder, "SerializedLevelsDB.xml"));
        string encrypted = File.ReadAllText(Path.Combine(folder, "SerializedLevelsDB.dat"));
        Assert.DoesNotContain("CH_TEST", encrypted);
        // The decoded bytes come in whole 16-byte blocks.
        Assert.Equal(0, Convert.FromBase64String(encrypted).Length % 16);
        // Decrypting the .dat text gives back the .xml file exactly, character for character.
        Assert.Equal(xml, storage.Decrypt(encrypted));
    }

    [Fact]
    public void UnreadableLevelsXmlGivesNoCollection()
    {
        EngineHost.Reset();
        // The collection is cut off mid-element, so deserializing it fails.
        File.WriteAllText(Path.Combine(NewDataPath(), "Resources", "ChallengeMode", "Broken.xml"), "<ChallengeLevelCollection><Chall");
        XmlLevelStorage storage = new GameObject("Storage").AddComponent<XmlLevelStorage>();
        storage.serializedLevelsDB = Resources.Load("ChallengeMode/Broken") as TextAsset;

        // The failure shows up as a null result. If DeserializeXML threw instead, the test would
        // fail.
        Assert.Null(storage.DeserializeXML());
    }
}
