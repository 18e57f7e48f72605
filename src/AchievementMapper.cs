/*
 * Holds inspector data that pairs each achievement name with a numeric ID for one runtime
 * platform. ToArray returns a new array on every read.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AchievementIDMapping {
	public AchievementName achievement;
	public int achievementID;
}

public class AchievementMapper : MonoBehaviour {
    [SerializeField] private CustomRuntimePlatforms platform;
    [SerializeField] private List<AchievementIDMapping> achievementIDs;

    public CustomRuntimePlatforms Platform { get { return this.platform; } }

	public AchievementIDMapping[] AchievementIDs {get{return this.achievementIDs.ToArray();}}
}
