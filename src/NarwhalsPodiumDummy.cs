/*
 * Awake gathers every child layout. SetupDummys activates one dummy per active or defeated player
 * and colors and costumes every dummy by its index. It then picks the layout whose type equals the
 * player count, so 3 players select the layout typed 3.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NarwhalsPodiumDummy : MonoBehaviour
{
	[SerializeField] List<PlayerDummy> _PlayerDummys = null;
	
	private List<DummyPlayerLayout> _DummyLayouts = null;

	void Awake()
	{
		_DummyLayouts = new List<DummyPlayerLayout>(GetComponentsInChildren<DummyPlayerLayout>());
	}

	public void SetupDummys()
	{
		for (int i = 0; i < _PlayerDummys.Count; i++) {
			var genericDummy = _PlayerDummys[i];
			var player = genericDummy.GetComponent<Player>();
			if (i < PlayerManager.ActiveAndDefeatedPlayers.Count) {
				player.gameObject.SetActive(true);
			}

			var playerColor = PlayerSettingsContainer.GetPlayerSettings(i)._Color;
			player.ChangeColor(playerColor);
			player.InitializeCostumes(i);
		}
		
		ChooseLayout((DummyPlayerLayoutType)PlayerManager.ActiveAndDefeatedPlayers.Count);
	}

	public void HideDummys()
	{
		foreach (var dummy in _PlayerDummys) {
			dummy.gameObject.SetActive(false);
		}
	}
	
	public void ChooseLayout(DummyPlayerLayoutType layoutType)
	{
		// Find returns null when no child layout has the requested type.
		var layout = _DummyLayouts.Find((dummyLayout) => { return dummyLayout.LayoutType == layoutType; });
		layout.SetupDummyPositions(_PlayerDummys);
	}
}
