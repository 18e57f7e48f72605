using System.Linq;
using UnityEngine;

public class RandomLevelSelector : MonoBehaviour
{
	/// <summary>
	/// Static, so every Awake adds the same levels again and duplicates them in the bag.
	/// </summary>
	private static ShuffleBag<LevelMetaInformation> levelShuffleBag = new ShuffleBag<LevelMetaInformation>();

    public static bool IsUsingRandomLevelSelection { get; set; }

	private void Awake()
	{
		foreach (LevelMetaInformation levelInformation in SingletonBase<LevelManager>.Instance.LevelInformation.Where(levelInfo => levelInfo.IsIncludedInPlatform()
			&& DemoManager.IsItemAllowedInCurrentGameType(levelInfo.AllowedGameVersions)))
		{
			levelShuffleBag.AddItem(levelInformation);
		}
	}

	public static LevelMetaInformation GetNextRandomLevel()
	{
		return levelShuffleBag.NextItem();
	}
}
