/*
 * Copies each anchor's local position onto the dummy with the same index, so the dummy list must
 * be at least as long as the anchors.
 */
using System.Collections.Generic;
using UnityEngine;

public class DummyPlayerLayout : MonoBehaviour
{
	[SerializeField] private DummyPlayerLayoutType _LayoutType = DummyPlayerLayoutType.None;
	public DummyPlayerLayoutType LayoutType { get { return _LayoutType; } }

	[SerializeField] Transform[] _DummyPositions = null;
	
	public void SetupDummyPositions(List<PlayerDummy> playerDummys)
	{
		for (int i = 0; i < _DummyPositions.Length; i++) {
			playerDummys[i].transform.localPosition = _DummyPositions[i].localPosition;
		}
	}
}
