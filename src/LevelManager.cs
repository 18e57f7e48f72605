/*
 * Holds the serialized list of level metadata and the single current regular level. Spawn lookups
 * pass through to that level, with empty results when none is set.
 */
using UnityEngine;

/// <summary>
/// Loads my levels from a test scene...
/// </summary>
public class LevelManager : SingletonBase<LevelManager>
{
	[SerializeField]
	private LevelMetaInformation[] levelInformation;
	private Level currentLevel;

	public LevelMetaInformation[] LevelInformation
	{
		get { return levelInformation; }
	}

	public Level CurrentLevel
	{
		get { return currentLevel; }
	}

	public void SetActiveChallengeLevel(Level challengeLevel)
	{
		if (currentLevel != null)
		{
			// The previous level is destroyed by Hide, not just deactivated.
			currentLevel.Hide();	
		}
		currentLevel = challengeLevel;
		currentLevel.Show();
	}
	
	/// <summary>
	/// Unlike SetActiveChallengeLevel, this does not hide a previous level, and it reparents the
	/// new one under this manager.
	/// </summary>
	public void SetCurrentLevel(Level targetLevel)
	{
		currentLevel = targetLevel;
		currentLevel.transform.parent = transform;

		currentLevel.Show();
	}

	#region Passthrough Methods

	public GameObject[] GetSpawnPositions()
	{
		if (currentLevel != null)
		{
			return currentLevel.SpawnPositions;
		}

		// Returns an empty array rather than null when no level is set.
		return new GameObject[0];
	}

	public Transform GetUFOSpawnPosition()
	{
		if (currentLevel != null)
		{
			return currentLevel.UFOSpawn;
		}

		return null;
	}

	public void HideCurrentLevel()
	{
		if (currentLevel != null)
		{
			currentLevel.Hide();
		}
	}

	#endregion
}
