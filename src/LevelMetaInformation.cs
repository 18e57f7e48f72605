/*
 * Inspector-editable description of one selectable level: its title, supported match types, scene
 * name, allowed game versions, target platforms and world category.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelMetaInformation
{
	public string Title;
	[BitMask(typeof(MatchType))]
	public MatchType MatchType;
	public string SceneName;

    [EnumFlags]
	public VersionType AllowedGameVersions = VersionType.Full;
	[EnumFlags]
    public CustomRuntimePlatforms Platforms = CustomRuntimePlatforms.Standalone | CustomRuntimePlatforms.PS3 | CustomRuntimePlatforms.PS4 | CustomRuntimePlatforms.Wii | CustomRuntimePlatforms.XBox | CustomRuntimePlatforms.Web;
	
	/// <summary>
	/// One-based; LevelLoader subtracts one before loading the background.
	/// </summary>
	public int WorldCategory = 1;
	/// <summary>
	/// DO NOT USE IsItemOnPlatformOrDemo INTERNALLY, ONLY FOR ALLOWING/EXCLUDING LEVELS
	/// </summary>
	[SerializeField]
	private bool IsEnabledInGame = true;

	/// <summary>
	/// A level counts only if it is switched on and PlatformController accepts its platform flags.
	/// </summary>
	public bool IsIncludedInPlatform()
	{
		return IsEnabledInGame && PlatformController.IsItemOnPlatform(Platforms);
	}
}
