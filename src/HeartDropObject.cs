/*
 * Drives one heart through its states. Initialize finds the spawn, active, finished and bomb state
 * components on the same GameObject and starts in the spawn state. When spawning finishes, the
 * heart takes the chosen power tier, enters the active state and turns on outside forces. When the
 * active state ends, it switches to the bomb state in a BombAttack match; otherwise it enters the
 * finished state and reports points through PointAction. UpdatePosition steers the rigidbody by
 * setting its velocity.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeartDropObject : BaseStateManager {
	private HeartDropObjectSpawnState _HeartDropSpawnState;
	private HeartDropObjectActiveState _HeartDropActiveState;
	private HeartDropObjectFinishedState _HeartDropFinishedState;
	private HeartDropBombState _BombState;
	private HeartDropPowerTier _PowerTier;
	private HeartDropPowerController _PowerController;
	private Rigidbody _RigidBody;
	private HeartDropPhysicsController _PhysicsController;
	private Vector3 _PreviousForceDirection = Vector3.zero;

	[SerializeField] private float _ForceMoveAmount = 15f;

	public event System.Action SpawnComplete;
	public event System.Action<HeartDropObject> HeartActiveStateFinished;
	public event System.Action<HeartDropPlayerPointType, int> PointAction;

	/// <summary>
	/// Must run before any touch or spawn event, since it wires the state events; the physics
	/// controller stays off until spawning finishes.
	/// </summary>
	public void Initialize(HeartDropPowerController powerController){
		_PowerController = powerController;
		_RigidBody = GetComponent<Rigidbody>();
		_PhysicsController = GetComponent<HeartDropPhysicsController>();
		_PhysicsController.enabled = false;
		InitializeStates();
	}

	private void InitializeStates(){
		SetupStates();
		_HeartDropSpawnState.SetupPowerController(_PowerController);
		_HeartDropSpawnState.SpawnFinished += SpawnHasFinished;
		_HeartDropActiveState.ActiveModeFinished += ActiveModeFinished;
		ChangeState<HeartDropObjectSpawnState>();
	}

	private void SetupStates(){
		// Runs first so the list holds the found components and not unset fields.
		GetStates();
		List<BaseState> states = new List<BaseState>(){_HeartDropSpawnState, _HeartDropActiveState, 
														_HeartDropFinishedState, _BombState};
		SetStates(states);
	}

	private void GetStates(){
		_HeartDropSpawnState = GetComponent<HeartDropObjectSpawnState>();
		_HeartDropActiveState = GetComponent<HeartDropObjectActiveState>();
		_HeartDropFinishedState = GetComponent<HeartDropObjectFinishedState>();
		_BombState = GetComponent<HeartDropBombState>();
	}

	public void TouchUpEvent(){
		_HeartDropSpawnState.TouchEnded();
	}

	public void EndSpawnEvent(){
		_HeartDropSpawnState.EndSpawn();
	}

	private void SpawnHasFinished(HeartDropPowerTier powerTier){
		_PowerTier = powerTier;
		ChangeToActiveState();
		// Resets the shared tier sequence so the next heart draws again from the first tier.
		_PowerController.ResetPowerTier();
		_PhysicsController.enabled = true;
		if (SpawnComplete != null) {
			SpawnComplete();
		}
	}

	/// <summary>
	/// Destruction also reports the heart as finished, so listeners hear about hearts removed while
	/// spawning too.
	/// </summary>
	private void OnDestroy(){
		InvokeActiveStateChanged();
	}

	private void ActiveModeFinished(HeartDropPlayerPointType playerPointType){
		InvokeActiveStateChanged();

		// In a bomb match no points are assigned; the bomb state only hits players.
		if (MatchTypeController.IsCurrentMatchType(MatchType.BombAttack)) {
			ChangeToBombState();
		} else {
			ChangeToFinishedState(playerPointType);
			AssignPoints(playerPointType);
		}
	}

	private void InvokeActiveStateChanged(){
		if (HeartActiveStateFinished != null) {
			HeartActiveStateFinished(this);
			// Told once: a heart destroyed after its active mode finished does not tell again.
			HeartActiveStateFinished = null;
		}
	}

	private void AssignPoints(HeartDropPlayerPointType playerPointType){
		if (PointAction != null) {
			PointAction(playerPointType, _PowerTier.PointValue);
		}
	}

	private void ChangeToActiveState(){
		_HeartDropActiveState.SetPowerTier(_PowerTier);
		ChangeState<HeartDropObjectActiveState>();
	}

	private void ChangeToBombState(){
		ChangeState<HeartDropBombState>();
	}

	private void ChangeToFinishedState(HeartDropPlayerPointType playerPointType){
		_HeartDropFinishedState.PointType = playerPointType;
		ChangeState<HeartDropObjectFinishedState>();
	}

	/// <summary>
	/// The velocity is the raw offset to the target times _ForceMoveAmount and the multiplier, so
	/// it grows with distance: an offset of (2,0,0) with 15 and a multiplier of 1 gives (30,0,0).
	/// </summary>
	public void UpdatePosition(Vector3 targetPosition, bool didRayCastHitEnvironment, float raycastDistance){
		Vector3 positionDifference = GetPositionDifference(targetPosition);
		float multiplier = GetMultiplier(didRayCastHitEnvironment, raycastDistance);
		_RigidBody.velocity = positionDifference * (_ForceMoveAmount * multiplier);
		_PreviousForceDirection = positionDifference;
	}

	private Vector3 GetPositionDifference(Vector3 targetPosition){
		// A zero target means no target, so the heart keeps moving along the previous offset.
		if (targetPosition == Vector3.zero) {
			return _PreviousForceDirection;
		}
		return targetPosition - transform.position;
	}

	/// <summary>
	/// Slows the heart near walls. With scale 2 and collider radius 0.5 the effective radius is 1.
	/// A hit at 1.5 is within radius + 1 and gives 0.5; a hit at 1.05 is clamped up to 0.1.
	/// </summary>
	private float GetMultiplier(bool raycastHitEnvironment, float raycastDistance){
		SphereCollider col = collider as SphereCollider;
		float radius = transform.localScale.x * col.radius;
		if (raycastHitEnvironment && raycastDistance < radius + 1f) {
			return Mathf.Clamp(raycastDistance - radius, 0.1f, raycastDistance);
		}
		return 1f;
	}

	/// <summary>
	/// Compares exact types, so a subclass of T does not count as state T.
	/// </summary>
	public bool IsInCurrentState<T>()where T: HeartDropObjectBaseState{
		if (currentState == null) {
			return false;
		}

		return currentState.GetType() == typeof(T);
	}


} 
