/*
 * Fuse phase of the bomb. On Enter it plays the fuse sound and starts the model shake, turns
 * gravity off, tweens the velocity to zero over the prime life span and the rotation to zero over
 * half of it. When its timer elapses it reports Primed finished, and the bomb moves on to the
 * explosion.
 */
using UnityEngine;

public class BombPrimedState : BombBaseState 
{
	[SerializeField]
		private float _PrimeLifeSpan = 0.5f;
		
	private IndependentTimer _PrimingTimer;
	private BombModelController _BombModelController;
	
	public override void InitializeState()
	{
		// The timer is added as its own component here, so InitializeState must run before Enter.
		_PrimingTimer = gameObject.AddComponent<IndependentTimer>();
		_PrimingTimer.TimerFinished += PrimeFinished;
		_BombModelController = GetComponentInChildren<BombModelController>();
		base.InitializeState();
	}
	
	public override void Enter()
	{
		SingletonBase<SFXManager>.Instance.PlayBombFuse();
		_BombModelController.StartShake(_PrimeLifeSpan);
		TurnOffPhysics();
		_PrimingTimer.StartTimer(_PrimeLifeSpan);
		base.Enter();
	}
	
	public override void Exit()
	{
		base.Exit();
	}

	private void TurnOffPhysics()
	{
		_RigidBody.useGravity = false;
		iTween.ValueTo(gameObject, iTween.Hash("from", _RigidBody.velocity, "to", Vector3.zero, "time", _PrimeLifeSpan, "onupdate", "VelocityUpdate"));
		iTween.ValueTo(gameObject, iTween.Hash("from", transform.rotation.eulerAngles, "to", Vector3.zero, "time", _PrimeLifeSpan / 2.0f, "onupdate", "RotationUpdate"));		
	}

	private void VelocityUpdate(Vector3 nextVelocity)
	{
		// The velocity tween can still be running after the explosion state makes the body
		// kinematic; its updates are then ignored.
		if(_RigidBody.isKinematic)
			return;
			
		_RigidBody.velocity = nextVelocity;	
	}

	private void RotationUpdate(Vector3 nextRotation)
	{
		transform.rotation = Quaternion.Euler(nextRotation);	
	}
	
	private void PrimeFinished()
	{
		StateFinished(BombState.Primed);
	}
}
