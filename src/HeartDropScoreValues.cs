/*
 * Serializable pairing of a side with a score value, editable in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class HeartDropScoreValues {
	public HeartDropPlayerPointType PlayerPointType;
	public int _Score;
}
