/*
 * Shows the primary score and MVP sprites. The static MVPColors is shared by every instance and is
 * read at each Show.
 */
using UnityEngine;

public class MVPScoreDetails : ScoreScreenDetails
{
	[SerializeField] protected MVPScoreDetail _MVPDetail = null;

	protected override void SetLabelText(int playerIndex)
	{
		var primaryArgs = new ScoreScreenDetailArgs(string.Empty, RoundWinController.GetPrimaryScore(playerIndex).ToString(), string.Empty);
		
		_PrimaryDetails.SetValues(primaryArgs);
		_MVPDetail.SetValues(new MVPDetailArgs(MVPColors));

		ShowRoundDetails(playerIndex);
	}
	
	public static Color[] MVPColors { get; set; }
}
