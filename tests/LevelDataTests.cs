using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

public class LevelDataTests
{
    private static string NewDataPath()
    {
        string path = Path.Combine(Application.persistentDataPath, "Data");
        Directory.CreateDirectory(Path.Combine(path, "Resources", "ChallengeMode"));
        EngineHost.DataPath = path;
        return path;
    }

    private static string LevelXml(params BlockType[] types)
    {
        List<LevelBlock> blocks = new List<LevelBlock>();
        GameObject placed = new GameObject("Placed");
        for (int i = 0; i < types.Length; i++)
        {
            placed.transform.position = new Vector3(i * 2f, i, 0f);
            placed.transform.rotation = Quaternion.Euler(0f, 0f, i * 90f);
            blocks.Add(new LevelBlock(placed.transform, types[i]));
        }
        StringWriter writer = new StringWriter();
        new XmlSerializer(typeof(LevelXMLInfo)).Serialize(writer, new LevelXMLInfo(blocks));
        return writer.ToString();
    }

    /// <summary>The program's xmllevel command on a file holding xml: the level it builds.</summary>
    private static Transform BuildLevel(string xml)
    {
        string file = Path.Combine(Application.persistentDataPath, "Level.xml");
        File.WriteAllText(file, xml);
        Program.Commands["xmllevel"](new[] { "xmllevel", file });
        return GameObject.Find("XmlLevel").transform;
    }

    [Fact]
    public void LD1_LevelIsBuiltFromItsXmlAtTheSavedPlaces()
    {
        Game.Start(CustomRuntimePlatforms.Standalone);
        Transform level = BuildLevel(LevelXml(BlockType.Block, BlockType.RoundedCorner, BlockType.RoundedNub));

        Assert.Equal(new[] { "Block(Clone)", "RoundedCorner(Clone)", "RoundedNub(Clone)" },
            new[] { level.GetChild(0).name, level.GetChild(1).name, level.GetChild(2).name });
        Assert.Equal(4, level.GetComponentsInChildren<Transform>().Length);
        Assert.Equal(new Vector3(4f, 2f, 0f), level.GetChild(2).position);
        Assert.Equal(180f, level.GetChild(2).rotation.eulerAngles.z, 3);
    }

    [Fact]
    public void UnreadableLevelXmlIsLoggedAndBuildsNothing()
    {
        Game.Start(CustomRuntimePlatforms.Standalone);
        List<string> errors = new List<string>();
        EngineHost.Log += (kind, text) => { if (kind != "Log") errors.Add(text); };

        Transform level = BuildLevel("<LevelXMLInfo><_BlockData>");

        Assert.Single(level.GetComponentsInChildren<Transform>());
        Assert.Contains(errors, e => e.StartsWith("Couldn't load levels."));
        Assert.Contains(errors, e => e.Contains("NullReferenceException"));
    }

    [Fact]
    public void LevelsXmlIsWrittenEncryptedAndReadBack()
    {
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
        storage.serializedLevelsDB = Resources.Load("ChallengeMode/SerializedLevelsDB") as TextAsset;
        ChallengeLevelStoredData read = storage.DeserializeXML().ChallengeTypes[0].groups[0].levels[0];
        Assert.Equal(new object[] { 7, "CH_TEST", 3, 12 }, new object[] { read.id, read.systemName, read.version, read.medalTimes.gold });

        storage.EncryptLevelFile();
        string xml = File.ReadAllText(Path.Combine(folder, "SerializedLevelsDB.xml"));
        string encrypted = File.ReadAllText(Path.Combine(folder, "SerializedLevelsDB.dat"));
        Assert.DoesNotContain("CH_TEST", encrypted);
        Assert.Equal(0, Convert.FromBase64String(encrypted).Length % 16);
        Assert.Equal(xml, storage.Decrypt(encrypted));
    }

    [Fact]
    public void UnreadableLevelsXmlGivesNoCollection()
    {
        EngineHost.Reset();
        File.WriteAllText(Path.Combine(NewDataPath(), "Resources", "ChallengeMode", "Broken.xml"), "<ChallengeLevelCollection><Chall");
        XmlLevelStorage storage = new GameObject("Storage").AddComponent<XmlLevelStorage>();
        storage.serializedLevelsDB = Resources.Load("ChallengeMode/Broken") as TextAsset;

        Assert.Null(storage.DeserializeXML());
    }
}
