using System.Linq;
using UnityEngine;

public class RandomLevelSelector : MonoBehaviour
{
	/// <summary>
	/// Static, so every Awake fills a new bag rather than adding the same levels again.
	/// </summary>
	private static ShuffleBag<LevelMetaInformation> levelShuffleBag = new ShuffleBag<LevelMetaInformation>();

    public static bool IsUsingRandomLevelSelection { get; set; }

	private void Awake()
	{
		levelShuffleBag = new ShuffleBag<LevelMetaInformation>();
		foreach (LevelMetaInformation levelInformation in SingletonBase<LevelManager>.Instance.LevelInformation.Where(levelInfo => levelInfo.IsIncludedInPlatform()
			&& DemoManager.IsItemAllowedInCurrentGameType(levelInfo.AllowedGameVersions)))
		{
			levelShuffleBag.AddItem(levelInformation);
		}
	}

	/// <summary>
	/// Draws until a level of the current match type comes up, at most one pass of the bag.
	/// </summary>
	public static LevelMetaInformation GetNextRandomLevel()
	{
		LevelMetaInformation level = levelShuffleBag.NextItem();
		for (int i = 0; i < levelShuffleBag.Count && (level.MatchType & MatchOptions.CurrentMatchType) != MatchOptions.CurrentMatchType; i++)
		{
			level = levelShuffleBag.NextItem();
		}
		return level;
	}
}
