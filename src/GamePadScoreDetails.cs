/*
 * Shows the total distance as the primary value and the boost share as a rounded percent, for
 * example 30 of 120 gives 25%; a total of 0 gives 0%, which avoids dividing by zero.
 */
using UnityEngine;

public class GamePadScoreDetails : ScoreScreenDetails
{
	protected override void SetLabelText(int playerIndex)
	{
		var totalDistance = RoundWinController.GetPrimaryScore(playerIndex);
		var boostDistance = RoundWinController.GetSecondaryScore(playerIndex);
		int percentBoost = 0;
		if (totalDistance != 0) {
			percentBoost = Mathf.RoundToInt(((float)boostDistance / totalDistance) * 100f);			
		}
		var primaryArgs = new ScoreScreenDetailArgs(string.Empty, totalDistance.ToString(), string.Empty);
		var secondaryArgs = new ScoreScreenDetailArgs(string.Empty, string.Format("{0}%", percentBoost), string.Empty);
		
		_PrimaryDetails.SetValues(primaryArgs);
		_SecondaryDetails.SetValues(secondaryArgs);
		
		ShowRoundDetails (playerIndex);
	}
}
