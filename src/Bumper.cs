/*
 * Bounces players and heart-drop objects off this object on collision, pushing them along the
 * contact normal with a strength that follows the impact speed. The collision is first mapped to
 * an IBumperActor. Only when one is found is a push computed and applied, a sound played and one
 * particle emitted from the first child. The strength is raised to at least MinimumBump and capped
 * at MaximumBump.
 */
using UnityEngine;

public class Bumper : MonoBehaviour
{
    public GameObject pulseParticle;
    public float MinimumBump = 10.0f;
    public float MaximumBump = 25.0f;

    public float punchScaleTime = 0.2f;
    public float punchScaleAmt = 0.1f;

    private void Start()
    {
        if (pulseParticle != null)
        {
            // Matches the particles' start rotation to the bumper's z rotation; startRotation is
            // given in radians, so the value is converted from degrees.
            pulseParticle.GetComponent<ParticleSystem>().startRotation = Mathf.Deg2Rad * transform.eulerAngles.z;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        IBumperActor bumperActor;
        if (TryGetBumperActor(collision, out bumperActor))
        {
            float relativeVelocityMagnitude = GetRelativeVelocityMagnitude(collision);
            Vector3 pushVector = GetPushVector(collision, relativeVelocityMagnitude);
            if (bumperActor != null)
                bumperActor.ApplyBump(pushVector);

            SingletonBase<SFXManager>.Instance.PlaySound("SFX_BouncyBlock");
            // The first child must carry the particle system that shows each bump.
            transform.GetChild(0).particleSystem.Emit(1);
        }
    }

    private bool TryGetBumperActor(Collision collision, out IBumperActor bumperActor)
    {
        bumperActor = null;

        if (collision.collider.gameObject.IsPlayerByTag())
        {
            bumperActor = PlayerManager.GetPlayerInterfaceFromCollider<IBumperActor>(collision.collider);
        }
        else if (collision.gameObject.IsBlastopusByLayer())
        {
            bumperActor = collision.gameObject.GetComponent<HeartDropPhysicsController>();
        }

        return !(bumperActor == null);
    }

    private Vector3 GetPushVector(Collision collision, float relativeVelocityMagnitude)
    {
        // The first contact's normal is negated and scaled by the floored speed. For example, a
        // speed of 40 gives length 40, which is clamped to 25; a speed of 4 was already raised to
        // 10 before it got here.
        Vector3 pushVector = Vector3.Normalize(-collision.contacts[0].normal) * relativeVelocityMagnitude;
        pushVector = Vector3.ClampMagnitude(pushVector, MaximumBump);

        return pushVector;
    }

    private float GetRelativeVelocityMagnitude(Collision collision)
    {
        float relativeVelocityMagnitude = collision.relativeVelocity.magnitude;
        // Slow hits still bounce: any impact speed under MinimumBump is treated as MinimumBump.
        if (relativeVelocityMagnitude < MinimumBump)
        {
            relativeVelocityMagnitude = MinimumBump;
        }

        return relativeVelocityMagnitude;
    }
}
