/*
 * Reacts to explosions with an impulse five times the given direction.
 */
using UnityEngine;

public class PitBall : MonoBehaviour, IExplosionAffector
{
	private float _ForceMultiplier = 5f;

	public void IsInExplosionRadius(Vector3 direction)
	{
		rigidbody.AddForce(direction * _ForceMultiplier, ForceMode.Impulse);
	}
}
