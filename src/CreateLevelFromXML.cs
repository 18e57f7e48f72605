/*
 * Rebuilds a level at wake-up from block records in an XML text asset. The asset is deserialized
 * into LevelXMLInfo. Each block record is then instantiated from one of three prefabs, chosen by
 * its type, at the stored position and rotation, and parented under this object.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class CreateLevelFromXML : MonoBehaviour
{
	public GameObject _Block;
	public GameObject _Corner;
	public GameObject _Nub;
	public TextAsset _LevelXML;

	void Awake()
	{
		LevelXMLInfo levelData = GetLevelInfo();

		foreach (LevelBlock block in levelData._BlockData)
		{
			GameObject blockToSpawn = GetProperBlock(block._BlockType);

			GameObject spawnedBlock = Instantiate(blockToSpawn, block._BlockPosition, block._BlockRotation) as GameObject;
			spawnedBlock.transform.parent = transform;
		}
	}

	/// <summary>
	/// Rounded corners and nubs get their own prefabs. Every other block type falls back to the
	/// plain block.
	/// </summary>
	private GameObject GetProperBlock(BlockType blockType)
	{
		if (blockType == BlockType.RoundedCorner)
			return _Corner;

		if (blockType == BlockType.RoundedNub)
			return _Nub;

		return _Block;
	}

	private LevelXMLInfo GetLevelInfo()
	{
		try
		{
			// Create a new XmlSerializer instance with the type of the test class
			XmlSerializer mySerializer = new XmlSerializer(typeof(LevelXMLInfo));

			StringReader theReader = new StringReader(_LevelXML.text);
			LevelXMLInfo levelInfo = mySerializer.Deserialize(theReader) as LevelXMLInfo;
			theReader.Close();
			return levelInfo;
		}
		catch (Exception e)
		{
			Debug.LogError("Couldn't load levels. Error: " + e);
			return null;
		}
	}
}
