/*
 * Shared base for the heart states. Enter and Exit track whether the state is current,
 * InitializeState caches the rigidbody, and Start caches the child sprite. Helpers recolour that
 * sprite and remove the heart from the current level's points of interest.
 */
using UnityEngine;

public class HeartDropObjectBaseState : BaseState {
	protected Rigidbody _RigidBody;
	/// <summary>
	/// Subclasses check this to ignore callbacks that arrive after their state was left.
	/// </summary>
	protected bool _IsCurrentActiveState;
	protected tk2dSprite _HeartSprite;

	private void Start(){
		_HeartSprite = GetComponentInChildren<tk2dSprite>();
	}

	public override void Enter (){
		_IsCurrentActiveState = true;
		base.Enter();
	}

	public override void Exit (){
		_IsCurrentActiveState = false;
		base.Exit ();
	}

	public override void InitializeState(){
		_RigidBody = GetComponent<Rigidbody>();

		base.InitializeState();
	}

	protected void RemoveAsPointOfInterest(){
		LevelManager.Instance.CurrentLevel.PointsOfInterest.Remove(gameObject);
	}

	protected void SetHeartColor(Color targetColor){
		if (_HeartSprite == null) {
			return;
		}
		_HeartSprite.color = targetColor;
	}

	protected void SetHeartSpriteAlpha(float alphaValue){
		if (_HeartSprite == null) {
			return;
		}
	}

}
