/*
 * Holds the challenge-mode level catalogue and the current challenge level in static state shared
 * by every caller. Awake loads the challenge types from the XML storage, and every lookup flattens
 * types into groups into levels. GetChallengeTypeLevels must run before SetCurrentLevelByName or
 * SetCurrentLevelToNextLevel, because it fills the filtered level set and the linked list those
 * methods search. Changes to the current level information raise CurrentLevelUpdated.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using UnityEngine;

public class ChallengeLevelManager : MonoBehaviour
{
	// ===========================================================
	// Actionable Functions
	// ===========================================================

	public delegate void CurrentLevelEventHandler();
	/// <summary>
	/// Raised after SetCurrentLevelByName, and after SetCurrentLevelToNextLevel even when that call
	/// leaves the level unchanged.
	/// </summary>
	public static event CurrentLevelEventHandler CurrentLevelUpdated;
	
	[SerializeField]
	private XmlLevelStorage XMLController;

	/// <summary>
	/// Set in Awake. Every static lookup below flattens it, so they need some instance to have
	/// woken first.
	/// </summary>
	private static IEnumerable<ChallengeTypeStoredData> _ChallengeTypes;
	/// <summary>
	/// A deferred query from the last GetLevels call, which is evaluated again each time it is
	/// enumerated.
	/// </summary>
	private static IEnumerable<ChallengeLevelStoredData> _CurrentLevels;
	/// <summary>
	/// Levels of the last queried challenge types that are allowed in the current game version,
	/// ignoring the level predicate. Used for next-level stepping.
	/// </summary>
	private static LinkedList<ChallengeLevelStoredData> _LinkedLevels;
	private static ChallengeLevelStoredData _CurrentLevelInformation;
	private static ChallengeLevel _CurrentLevel;

	public static ChallengeModeType CurrentChallengeType { get; set; }

	public static LinkedList<ChallengeLevelStoredData> LinkedLevels
	{
		get { return _LinkedLevels; }
	}

	public static ChallengeLevelStoredData CurrentLevelInformation
	{
		get { return _CurrentLevelInformation; }
	}

	public static ChallengeLevel CurrentLevel
	{
		get { return _CurrentLevel; }
		set { _CurrentLevel = value; }
	}

	void Awake()
	{
		_ChallengeTypes = XMLController.DeserializeXML().ChallengeTypes;
	}

	public static void SetCurrentLevel(ChallengeLevel currentLevel)
	{
		_CurrentLevel = currentLevel;
	}

	public static void SetCurrentLevelByName(string levelName)
	{
		// First throws if no level in the last filtered set has this system name.
		_CurrentLevelInformation = _CurrentLevels.First(level => level.systemName == levelName);
		if (CurrentLevelUpdated != null)
		{
			CurrentLevelUpdated();
		}
	}

	public static IChallengeMatchType GetCurrentMatchType()
	{
		switch (CurrentChallengeType)
		{
			case ChallengeModeType.Target:
				return new ChallengeMatchTypeTargets();
			case ChallengeModeType.Obstacle:
				return new ChallengeMatchTypeObstacles();
			default:
				return null;
		}
	}

	public static string GetCurrentLevelNameKey()
	{
		// Needs current level information to be set first, since its title is read directly.
		return GetLevelNameKey(CurrentLevelInformation.title);
	}

	public static string GetLevelNameKey(string levelTitle)
	{
		string strippedLevel = StringFormatter.StripCharacters(levelTitle, new[] { ' ', '\'' });
		
		StringBuilder keyBuilder = new StringBuilder();
		keyBuilder.Append("Level_");
		// Uses the current challenge type even when called for another level's title. For a
		// stripped title X in target mode the key is Level_TGT_X, and any other mode adds no type
		// segment.
		switch (CurrentChallengeType)
		{
			case ChallengeModeType.Obstacle:
				keyBuilder.Append("OBS_");
				break;
			case ChallengeModeType.Target:
				keyBuilder.Append("TGT_");
				break;
		}

		keyBuilder.Append(strippedLevel);

		return Localization.Get(keyBuilder.ToString());
	}

	public static IEnumerable<ChallengeLevelStoredData> GetChallengeTypeLevels(Func<ChallengeLevelStoredData, bool> levelPredicate)
	{
		return GetChallengeTypeLevels(CurrentChallengeType, levelPredicate);
	}

	public static IEnumerable<ChallengeLevelStoredData> GetChallengeTypeLevels(ChallengeModeType challengeModeType, Func<ChallengeLevelStoredData, bool> levelPredicate)
	{
		// Matches types whose numeric id equals the enum value, so stored ids must line up with
		// ChallengeModeType values.
		return GetLevels(challengeType => challengeType.id == (int)challengeModeType, levelPredicate);
	}

	public static ChallengeLevelStoredData GetLevelFromSysName(string levelSystemName)
	{
		// These four lookups search every challenge type, not the filtered set, and throw when
		// nothing matches.
		return GetAllLevels().First(levelData => levelData.systemName == levelSystemName);
	}

	public static ChallengeLevelStoredData GetLevelFromID(int levelID)
	{
		return GetAllLevels().First(levelData => levelData.id == levelID);
	}

	public static int GetIDFromSystemName(string levelSystemName)
	{
		return GetAllLevels().First(levelData => levelData.systemName == levelSystemName).id;
	}

	public static string GetSystemNameFromID(int levelID)
	{
		return GetAllLevels().First(levelData => levelData.id == levelID).systemName;
	}

	public static IEnumerable<ChallengeLevelStoredData> GetAllLevels()
	{
		return _ChallengeTypes
			.SelectMany(challengeTypes => challengeTypes.groups)
			.SelectMany(group => group.levels);
	}

	public static string[] GetAllLevelSystemNames()
	{
		return GetAllLevels().Select(level => level.systemName).ToArray();
	}

	private static IEnumerable<ChallengeLevelStoredData> GetLevels(Func<ChallengeTypeStoredData, bool> typePredicate, Func<ChallengeLevelStoredData, bool> levelPredicate)
	{
		var allLevels = _ChallengeTypes
			.Where(typePredicate)
			.SelectMany(challengeTypes => challengeTypes.groups)
			.SelectMany(group => group.levels);

		// Kept as a lazy query, so later name lookups run both predicates again against the
		// catalogue.
		_CurrentLevels = allLevels.Where(levelPredicate);
		// Built from allLevels rather than _CurrentLevels, so next-level stepping can reach levels
		// the predicate filtered out.
		_LinkedLevels = new LinkedList<ChallengeLevelStoredData>(allLevels.Where(level => DemoManager.IsItemAllowedInCurrentGameType(level.allowedGameVersions)));
		return _CurrentLevels;
	}

	public static void SetCurrentLevelToNextLevel()
	{
		// If the current level is not in the linked list, the level stays as it is but the event
		// below still fires.
		var currNode = _LinkedLevels.Find(_CurrentLevelInformation);
		if (currNode != null)
		{
			var nextNode = currNode.NextOrFirst();
			if (nextNode != null)
			{
				_CurrentLevelInformation = nextNode.Value;
			}
		}
		if (CurrentLevelUpdated != null)
		{
			CurrentLevelUpdated();
		}
	}

	public static string GetCurrentLevelSystemName()
	{
		return _CurrentLevelInformation.systemName;
	}

	//DANGEROUS CALL, only use when you absolutley have to
	//this is a name/key that's use for file names
	public static int GetCurrentLevelID()
	{
		return _CurrentLevelInformation.id;
	}

	public static void DestroyCurrentLevel()
	{
		// Only the GameObject is destroyed. The static reference still points at it afterwards.
		if (_CurrentLevel != null)
		{
			Destroy(_CurrentLevel.gameObject);
		}
	}
}
