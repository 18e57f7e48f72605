/*
 * Adds gravityForce, scaled by frame time, to each rigidbody that stays in this trigger.
 */
using UnityEngine;

public class GravityZone : MonoBehaviour
{
	public Vector3 gravityForce;
	
	void OnTriggerStay(Collider other)
	{
		if (other.attachedRigidbody)
			other.attachedRigidbody.AddForce(gravityForce * Time.deltaTime);
	}
}
