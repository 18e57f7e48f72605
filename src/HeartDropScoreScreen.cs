/*
 * Sets the two podiums' ranks from ranking keys 0 and 1, which must both exist, then shows, hides
 * or resets both podiums together.
 */
using UnityEngine;

public class HeartDropScoreScreen : BaseScoreScreen
{
	[SerializeField] private HeartDropResultPodium _GamepadPodium = null;
	[SerializeField] private NarwhalsPodium _NarwhalsPodium = null;
	
	protected override void ShowResultObjects()
	{
		var rankings = GetRankings();
		
		_GamepadPodium.Rank = rankings[0];
		_NarwhalsPodium.Rank = rankings[1];
		
		_GamepadPodium.Show();
		_NarwhalsPodium.Show();
	}

	protected override void HideResultObjects()
	{
		_GamepadPodium.Hide();
		_NarwhalsPodium.Hide();
	}

	protected override void ResetResultObjects()
	{
		_GamepadPodium.Reset();
		_NarwhalsPodium.Reset();
	}
}
