/*
 * Owns a bomb's state machine and movement. Initialize gives every BombBaseState on the object the
 * power meter and the finished callback, enters the spawn state and hides the model. Each finished
 * report advances the bomb one step: spawning to active, active to primed, primed to exploding,
 * exploding to post-explosion. Leaving spawn raises BombSpawned and enables the physics
 * controller. While the bomb is spawning, the player script sets its velocity toward the cursor
 * every frame, damped near obstacles.
 */
using UnityEngine;

public class BombObject : BaseStateManager 
{
	[SerializeField]
		private float _ForceMoveAmount = 15.0f;
		
	private Rigidbody _RigidBody;
	private HeartDropPhysicsController _PhysicsController;
	private Vector3 _PreviousForceDirection = Vector3.zero;
	
	public System.Action BombSpawned;
	
	public void Initialize(BombPowerMeter powerMeter)
	{
		SetupStates(powerMeter);	
		_RigidBody = GetComponent<Rigidbody>();
		_PhysicsController = GetComponent<HeartDropPhysicsController>();
		_PhysicsController.enabled = false;
		HideBombModel();
	}

	private void HideBombModel()
	{
		BombModelController controller = GetComponentInChildren<BombModelController>();
		if(controller != null)
		{
			controller.gameObject.SetActive(false);
		}
	}

	private void SetupStates(BombPowerMeter powerMeter)
	{
		BombBaseState[] states = GetComponents<BombBaseState>();
		foreach(BombBaseState state in states)
		{
			state.Initialize(powerMeter);
			state.RegisterToFinishedEvent(BombStateFinished);
		}
		
		SetStates(states);
		ChangeState<BombSpawnState>();
	}
	
	private void BombStateFinished(BombState previousState)
	{
		switch(previousState)
		{
			case BombState.Spawning:
				if(BombSpawned != null)
				{
					BombSpawned();
				}
				_PhysicsController.enabled = true;
				ChangeState<BombActiveState>();
			break;
			case BombState.Active:
				ChangeState<BombPrimedState>();
				break;
			case BombState.Primed:
				ChangeState<BombExplosionState>();
				break;
			case BombState.Exploding:
				ChangeState<BombPostExplosionState>();
				break;
		}
	}
	
	public void TouchUpEvent()
	{
		BombBaseState state = currentState as BombBaseState;
		if(state == null)
		{
			return;	
		}
		state.TouchEnded();
	}
	
	public void EndSpawnEvent(){}	
	
	public void UpdatePosition(Vector3 targetPosition, bool didRayCastHitEnvironment, float raycastDistance)
	{
		Vector3 differenceVector = GetPositionDifference(targetPosition);
		float multiplier = GetMultiplier(didRayCastHitEnvironment, raycastDistance);

		// Velocity is set directly from the distance to the target. Example: difference (2,0,0),
		// force 15 and multiplier 1 give velocity (30,0,0).
		_RigidBody.velocity = differenceVector * (_ForceMoveAmount * multiplier);
		_PreviousForceDirection = differenceVector;
	}
	
	private Vector3 GetPositionDifference(Vector3 targetPosition)
	{
		// A zero target means no background was under the cursor, so the last direction is reused
		// to keep the bomb moving.
		if(targetPosition == Vector3.zero)
		{
			return _PreviousForceDirection;
		}
		return targetPosition - transform.position;
	}
	
	private float GetMultiplier(bool raycastHitEnvironment, float raycastDistance)
	{
		SphereCollider collider = this.collider as SphereCollider;
		
		// Example: scale 1 and radius 0.5 give 0.5. A hit at 1.2 (under 1.5) returns clamp(0.7,
		// 0.1, 1.2) = 0.7, a hit at 0.55 returns 0.1, and a hit beyond 1.5 returns 1.
		float scaledRadius = transform.localScale.x * collider.radius;
		if(raycastHitEnvironment && raycastDistance < scaledRadius + 1.0f)
		{
			return Mathf.Clamp(raycastDistance - scaledRadius, 0.1f, raycastDistance);
		}
		return 1.0f;
	}
	
	private void OnCollisionEnter(Collision collision)
	{
		if(collision.collider.CompareTag("GridBlock"))
		{
			float dotProduct = Vector3.Dot(rigidbody.velocity.normalized, collision.contacts[0].normal);
			// The bounce sound plays only above a relative speed of 10 (squared 100) and for a
			// contact that is not too glancing.
			if(collision.relativeVelocity.sqrMagnitude > 100.0f && Mathf.Abs(dotProduct) > 0.4f)
			{
				SingletonBase<SFXManager>.Instance.PlaySound("SFX_BombBounce", 1.0f, false);
			}
		}
	}
	
	public bool IsInCurrentState<T>() where T:BombBaseState
	{
		if(currentState == null)
			return false;
			
		// Requires an exact type match; a subclass of T does not count.
		return currentState.GetType() == typeof(T);
	}
}
