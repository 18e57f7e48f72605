/*
 * Heart drop podium whose dummy is a group of player figures. SetupPlayerDummys sets up and colors
 * the group before tinting. Hiding hides the whole group.
 */
using UnityEngine;

public class NarwhalsPodium : HeartDropResultPodium
{
	[SerializeField] private NarwhalsPodiumDummy _NarwhalsPodiumDummy = null;
	
	protected override void Awake()
	{
		// The starting position is captured before base.Awake runs.
		_OriginalDummyPosition = _NarwhalsPodiumDummy.transform.position;
		base.Awake();
	}

	protected override void SetupPlayerDummys()
	{
		_NarwhalsPodiumDummy.SetupDummys();
		base.SetupPlayerDummys();
	}

	protected override void SetDummyState(bool isEnabled)
	{
		if (!isEnabled) {
			_NarwhalsPodiumDummy.HideDummys();
		}
		base.SetDummyState(isEnabled);
	}

	protected override void MoveDummyPosition()
	{
		if (null != _NarwhalsPodiumDummy && null != _DummyMovementReference) {
			// The group follows the reference's world height, keeping its original world x and z;
			// its local x is then fixed at -55.
			_NarwhalsPodiumDummy.transform.position = new Vector3(_OriginalDummyPosition.x,
			                                                      _DummyMovementReference.transform.position.y,
			                                                      _OriginalDummyPosition.z);
			_NarwhalsPodiumDummy.transform.localPosition = new Vector3(-55f,
			                                                           _NarwhalsPodiumDummy.transform.localPosition.y,
			                                                           _NarwhalsPodiumDummy.transform.localPosition.z);
		}
	}
}
