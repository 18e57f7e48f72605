/*
 * Holds a pool of power points and an ordered list of power tiers handed out one after another.
 * TryGetPower gives the next tier and subtracts its cost. RestorePowerOverTime refills one point
 * per _PowerRestoreTime while it is called each frame. OnGUI draws one white square per remaining
 * point.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeartDropPowerController : MonoBehaviour {
	[SerializeField] private int _MaxPower = 10;
	[SerializeField] private HeartDropPowerTier[] _PowerTiers;
	[SerializeField] private float _PowerRestoreTime = 1.75f;

	private int _PowerLeft;
	private float _ElapsedTime;
	private LinkedList<HeartDropPowerTier> _PowerTiersList;
	private LinkedListNode<HeartDropPowerTier> _NextPowerTier;
	private Texture2D _SquareTexture;

	public bool HasPower {
		get {
			return _PowerLeft > 0;
		} 
	}

	void Awake(){
		CreateSquareTexture();
		// The linked list keeps the serialized tier order, and ResetPowerTier moves back to its
		// first node.
		_PowerTiersList = new LinkedList<HeartDropPowerTier>(_PowerTiers);
		_NextPowerTier = _PowerTiersList.First;
		Reset();
	}

	void OnDestroy(){
		Destroy(_SquareTexture);
	}

	private void CreateSquareTexture(){
		_SquareTexture = new Texture2D(1, 1);
		_SquareTexture.SetPixel(0, 0, Color.white);
		_SquareTexture.Apply();
	}

	public void Reset(){
		ResetPowerTier();
		_PowerLeft = _MaxPower;
		_ElapsedTime = 0f;
	}

	public void ResetPowerTier(){
		_NextPowerTier = _PowerTiersList.First;
	}

	public void RestorePowerOverTime () {
		_ElapsedTime += Time.deltaTime;
		if (_ElapsedTime >= _PowerRestoreTime) {
			// Subtracting rather than zeroing keeps leftover time: with 1.75 and an elapsed 1.8,
			// the next point starts 0.05 seconds in. Only one point is added per call.
			_ElapsedTime -= _PowerRestoreTime;
			if (_PowerLeft < _MaxPower) {
				_PowerLeft += 1;
			}
		}
	}

	public bool TryGetPower(out HeartDropPowerTier powerTier){
		powerTier = null;
		// Any remaining power allows a draw, so a tier costing 3 with 1 point left leaves -2; a
		// null next node means the tiers are used up.
		if (_NextPowerTier != null 
			&& _NextPowerTier.Value != null 
			&& HasPower)
		{
			var nextNode = _NextPowerTier.Next;
			powerTier = _NextPowerTier.Value;
			_NextPowerTier = nextNode;
			_PowerLeft -= powerTier.PowerAmount;
			return true;
		}
		return false;
	}

	public void RestorePower(int powerAmount){
		_PowerLeft += powerAmount;
	}

	public void OnGUI(){
		float offset = 0f;
		Vector2 squareSize = new Vector2(20, 20);
		for (int i = 0; i < _MaxPower; ++i ) {
			if (i < _PowerLeft) {
				GUI.DrawTexture(new Rect(10 + offset, 10, squareSize.x, squareSize.y), _SquareTexture);
				offset += squareSize.x + 10;
			}
		}
	}
}
