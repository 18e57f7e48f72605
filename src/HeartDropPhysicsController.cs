/*
 * Lets bumpers, force areas and lava push the heart through its rigidbody. Bumps, bursts and
 * scaled lava pushes are impulses; wind is a continuous force scaled by _WindForceMultplier. While
 * the component is disabled, every push is ignored, which keeps spawning hearts still.
 */
using UnityEngine;

public class HeartDropPhysicsController : MonoBehaviour, IBumperActor, IForceAreaActor, ILavaActor {
	private Rigidbody _RigidBody;

	[SerializeField] private float _ForceMultiplier = 0.25f;
	[SerializeField] private float _WindForceMultplier = 0.1f;

	void Awake(){
		_RigidBody = GetComponent<Rigidbody>();
	}

	public void ApplyBump(Vector3 pushVector){
		AddImpulseForce(pushVector);
	}

	public void ApplyLavaPush(Vector3 impulse){
		AddImpulseForce(impulse * _ForceMultiplier);
	}

	public void ResetVelocity(){
		_RigidBody.velocity = Vector3.zero;
	}

	public void ApplyConstantForce(Vector3 force){
		AddForce(force * _WindForceMultplier);
	}

	public void ApplyBurstForce(Vector3 force){
		AddImpulseForce(force);
	}

	private void AddForce(Vector3 forceAmount){
		if (!enabled) {
			return;
		}
		_RigidBody.AddForce(forceAmount, ForceMode.Force);
	}

	private void AddImpulseForce(Vector3 forceAmount){
		if (!enabled) {
			return;
		}
		_RigidBody.AddForce(forceAmount, ForceMode.Impulse);
	}
}
