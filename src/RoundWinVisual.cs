using System.Linq;
using UnityEngine;

/// <summary>
/// The round-win banner, tinted with the body colour of the round's winner (the first one when a
/// team shares the win).
/// </summary>
public class RoundWinVisual : GameMatchVisual
{
	[SerializeField]
	private UIWidget[] _WinnerTintWidgets = new UIWidget[0];

	public override float Show(EndGameType endGameCondition)
	{
		var roundWinners = RoundWinController.GetMostRecentRoundWinners();
		if (roundWinners != null && roundWinners.Any())
		{
			Color winnerColor = PlayerSettingsContainer.GetPlayerSettings(roundWinners.First())._Color.bodyColor;
			foreach (UIWidget widget in _WinnerTintWidgets)
			{
				widget.color = winnerColor;
			}
		}

		return base.Show(endGameCondition);
	}
}
