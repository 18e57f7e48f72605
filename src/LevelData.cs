/*
 * Plain XML-serializable records for a level layout: one position, rotation and block type per
 * block, collected into the list that CreateLevelFromXML deserializes. The parameterless
 * constructors let XmlSerializer create them.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class LevelBlock
{
	[XmlElement]
	public Vector3 _BlockPosition;

	[XmlElement]
	public Quaternion _BlockRotation;

	[XmlElement]
	public BlockType _BlockType;

	public LevelBlock()
	{
	}

	/// <summary>
	/// Captures world-space position and rotation, not local values.
	/// </summary>
	public LevelBlock(Transform blockTransform, BlockType blockType)
	{
		_BlockPosition = blockTransform.position;
		_BlockRotation = blockTransform.rotation;
		_BlockType = blockType;
	}
}

public class LevelXMLInfo
{
	public List<LevelBlock> _BlockData = null;

	public LevelXMLInfo()
	{
	}

	public LevelXMLInfo(List<LevelBlock> blockdata)
	{
		_BlockData = blockdata;
	}
}
