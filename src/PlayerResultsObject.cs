/*
 * Podium for one player, with PlayerNumber counted from 1 and mapped to settings index
 * PlayerNumber minus 1. The four-rank heights run from 660 for first down to 400 for fourth.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerResultsObject : BaseScorePodium
{
	[SerializeField] Player _PlayerDummy = null;
	[SerializeField] int _PlayerNumber = -1;
	public int PlayerNumber { get { return _PlayerNumber; } }

	protected override void Awake()
	{
		// The dummy's starting world position is stored before base.Awake; MoveDummyPosition keeps
		// its x and z.
		_OriginalDummyPosition = _PlayerDummy.transform.position;
		base.Awake();
	}

	protected override Dictionary<int, int> GetHeightAmounts()
	{
		return new Dictionary<int, int>() {
			{ 1, 660 },
			{ 2, 520 },
			{ 3, 450 },
			{ 4, 400 },
		};
	}

	protected override void SetupPlayerDummys()
	{
		if (null == _PlayerDummy) {
			return;
		}
		// For example, player 1 reads settings index 0 for color and costumes.
		var index = _PlayerNumber - 1;
		
		SetDummyState(true);
		var playerColor = PlayerSettingsContainer.GetPlayerSettings(index)._Color;
		_PlayerDummy.ChangeColor(playerColor);
		_PlayerDummy.InitializeCostumes(index);
		// The body color tints the podium sprites and also serves as the rank shadow color.
		SetTintColor(playerColor.bodyColor);
		base.SetupPlayerDummys();
	}

	protected override void SetDummyState(bool isEnabled)
	{
		if (null == _PlayerDummy) {
			return;
		}
		_PlayerDummy.gameObject.SetActive(isEnabled);
	}

	public override void SetScoreDetails()
	{
		if (null == _ScoreDetails) {
			return;
		}
		
		_ScoreDetails.Show(PlayerNumber - 1);
	}

	protected override Color GetRankShadowColor()
	{
		var playerColor = PlayerSettingsContainer.GetPlayerSettings(_PlayerNumber - 1)._Color;
		return playerColor.bodyColor;
	}

	protected override void MoveDummyPosition()
	{
		if (null != _PlayerDummy && null != _DummyMovementReference) {
			// The dummy takes the movement reference's world height while keeping its original x
			// and z; its local x is then fixed at -55.
			_PlayerDummy.transform.position = new Vector3(_OriginalDummyPosition.x,
			                                              _DummyMovementReference.transform.position.y,
			                                              _OriginalDummyPosition.z);
			_PlayerDummy.transform.localPosition = new Vector3(-55f,
			                                                   _PlayerDummy.transform.localPosition.y,
			                                                   _PlayerDummy.transform.localPosition.z);
		}
	}
}
