/*
 * Once spawning ends, the heart becomes a falling rigidbody with a capped launch speed. A separate
 * trigger object follows it on each physics step. The first of the life timer or the trigger to
 * fire, while this state is current, destroys the trigger and raises ActiveModeFinished with the
 * winning side. SetPowerTier must be called before Enter, because the timer length comes from the
 * tier.
 */
using UnityEngine;

/// <summary>
/// Counts down the heart's life with physics on; a narwhal reaching the heart gives the Narwhal side
/// the result, else the Gamepad side gets it when the timer ends.
/// </summary>
public class HeartDropObjectActiveState : HeartDropObjectBaseState {
	[SerializeField] private float _MaxLaunchSpeed = 10f;
	[SerializeField] private HeartDropTargetArea _TargetArea;
	[SerializeField] private PhysicMaterial _PhsysicsMaterial;
	[SerializeField] private float _LifeSpanMultiplier = 0.2f;

	private IndependentTimer _HeartActiveTimer;
	private HeartDropTargetArea _ActiveTargetArea;
	private HeartDropPowerTier _PowerTier;

	public event System.Action<HeartDropPlayerPointType> ActiveModeFinished;

	public override void InitializeState(){
		// The timer component is added once here rather than on each Enter, so repeated entries
		// reuse one timer and one subscription.
		IntializeHeartTimer();
		base.InitializeState();
	}

	private void IntializeHeartTimer(){
		_HeartActiveTimer = gameObject.AddComponent<IndependentTimer>();
		_HeartActiveTimer.TimerFinished += HeartTimerFinished;
	}

	public override void Enter(){
		_HeartActiveTimer.StartTimer(GetHeartTimerLength());
		StartPhysics();
		base.Enter();
	}

	private void HeartTimerFinished() {
		InvokeActiveModeFinished(HeartDropPlayerPointType.Gamepad);
	}

	public void SetPowerTier(HeartDropPowerTier powerTier){
		_PowerTier = powerTier;
	}

	private float GetHeartTimerLength(){
		// Each empty player slot adds _LifeSpanMultiplier seconds, e.g. a 4-second tier with 4
		// slots and 2 active players gives 4 + 2 * 0.2 = 4.4 seconds.
		return _PowerTier.LifeSpan + (PlayerManager.MaxPlayers - PlayerManager.ActivePlayers.Count) * _LifeSpanMultiplier;
	}

	private void StartPhysics(){
		_RigidBody.useGravity = true;
		_RigidBody.isKinematic = false;
		LimitVelocity();
		collider.enabled = true;
		collider.material = _PhsysicsMaterial;
		CreateTriggerArea();
	}

	private void LimitVelocity(){
		// Caps only the velocity present on entry; later speed is not limited here.
		if (_RigidBody.velocity.sqrMagnitude > _MaxLaunchSpeed * _MaxLaunchSpeed) {
			_RigidBody.velocity = Vector3.ClampMagnitude(_RigidBody.velocity, _MaxLaunchSpeed);
		}
	}

	private void CreateTriggerArea(){
		// The trigger is a separate instance, not a child, which is why FixedUpdate copies the
		// heart's position to it.
		GameObject trigger = Instantiate(_TargetArea.gameObject, transform.position, transform.rotation) as GameObject;
		_ActiveTargetArea = trigger.GetComponent<HeartDropTargetArea>();
		_ActiveTargetArea.transform.localScale = transform.localScale;
		_ActiveTargetArea.TargetTriggered += ActiveTargetArea_Triggered;
	}

	private void ActiveTargetArea_Triggered(){
		InvokeActiveModeFinished(HeartDropPlayerPointType.Narwhal);
	}

	private void FixedUpdate(){
		SetTargetAreaPosition();
	}

	private void SetTargetAreaPosition(){
		if (_ActiveTargetArea == null) {
			return;
		}
		_ActiveTargetArea.transform.position = transform.position;
	}

	private void InvokeActiveModeFinished(HeartDropPlayerPointType playerPointType){
		// Ignores timer or trigger events that arrive after leaving this state, so only the first
		// result is reported.
		if (!_IsCurrentActiveState) {
			return;
		}
		Destroy(_ActiveTargetArea.gameObject);
		if (ActiveModeFinished != null) {
			ActiveModeFinished(playerPointType);
		}
	} 
}
