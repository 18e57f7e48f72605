/*
 * Podium for a two-rank result with heights 560 and 450 for ranks 1 and 2. Score details use the
 * podium type's enum value minus one as the player index, and the serialized color tints both the
 * sprites and the rank shadow.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeartDropResultPodium : BaseScorePodium
{
	[SerializeField] private Color _TintColor;
	[SerializeField] private HeartDropPlayerPointType _PodiumType = HeartDropPlayerPointType.None;
	
	protected override Dictionary<int, int> GetHeightAmounts()
	{
		return new Dictionary<int,int>() {
			{ 1, 560 },
			{ 2, 450 },
		};
	}
	
	public override void SetScoreDetails()
	{
		_ScoreDetails.Show((int)_PodiumType - 1);
	}
	
	protected override void SetupPlayerDummys()
	{
		SetTintColor(_TintColor);
		base.SetupPlayerDummys();
	}
	
	protected override void SetDummyState(bool isEnabled) { base.SetDummyState(isEnabled); }
	
	protected override Color GetRankShadowColor() { return _TintColor; }
	
	protected override void MoveDummyPosition() { base.MoveDummyPosition(); }
}
