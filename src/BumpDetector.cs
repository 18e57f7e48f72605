/*
 * Plays the bump sound when this body hits an untagged or grid-block collider hard and fairly
 * head-on.
 */
using UnityEngine;

public class BumpDetector : MonoBehaviour
{
	void OnCollisionEnter(Collision collision)
	{
		if(collision.collider.CompareTag("Untagged") || collision.collider.CompareTag("GridBlock"))
		{
			float contactDot = Vector3.Dot(rigidbody.velocity.normalized, collision.contacts[0].normal);
			
			// The squared threshold of 100 means a relative speed above 10.
			if(collision.relativeVelocity.sqrMagnitude > 100f && Mathf.Abs(contactDot) > 0.4f)
			{
				SingletonBase<SFXManager>.Instance.PlaySound("SFX_Bump");
			}
		}
	}
}
