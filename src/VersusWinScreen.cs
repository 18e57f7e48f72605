using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public class VersusScoreScreen : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}

/// <summary>
/// Shows a podium for each player who took part and sets its rank; the podium data itself is kept
/// in the base class.
/// </summary>
public class VersusWinScreen : BaseScoreScreen {

	[SerializeField]
	private PlayerResultsObject[] _ResultObjects; 

	protected override void ResetResultObjects()
	{
		foreach(PlayerResultsObject result in _ResultObjects)
		{
			result.Reset();
		}
	}

	protected override void ShowResultObjects()
	{
		Dictionary<int, int> rankings = GetRankings();

		SingletonBase<SFXManager>.Instance.PlaySound("SFX_UIsummaryPodiumsRise", 0.9f, false);

		// Only objects whose player is active or defeated and ranked are shown, so unused slots stay
		// hidden after the reset.
		var activeResults = _ResultObjects.Where(r => PlayerManager.ActiveAndDefeatedPlayers.Any(p => p.PlayerNumber == r.PlayerNumber) && rankings.ContainsKey(r.PlayerNumber - 1));
		foreach(PlayerResultsObject result in activeResults)
		{
			// Rankings are keyed by zero-based index while PlayerNumber starts at 1.
			result.Rank = rankings[result.PlayerNumber - 1];
			result.Show();
		}
	}

	protected override void HideResultObjects()
	{
		foreach(PlayerResultsObject result in _ResultObjects)
		{
			result.Hide();
		}
	}

}
