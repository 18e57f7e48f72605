/*
 * Scores every heart result as given: each IncreasePoints adds the points to that side and raises
 * ScoreChanged.
 */
using UnityEngine;

public class HeartDropScoreController : BaseScoreController {
	public override void IncreasePoints(HeartDropPlayerPointType playerPointType, int pointsAmount){
		_CurrentScores[playerPointType] += pointsAmount;
		OnScoreChanged (playerPointType, pointsAmount);
	} 
}
