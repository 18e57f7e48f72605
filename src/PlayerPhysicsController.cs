using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Keeps a ragdoll's limbs under control. It limits their speed, slows them while any
/// PlayerPhysicsSection is in a DampingArea, and keeps them awake so trigger messages keep
/// arriving.
/// </summary>
public class PlayerPhysicsController : MonoBehaviour
{
    [SerializeField]
    private Rigidbody _HeadRigidbody = null;
    [SerializeField]
    private float maxSpeed;
    [SerializeField]
    private float dampenedMaxSpeed;
    [SerializeField]
    private float maxAngularSpeed;
    [SerializeField]
    private float dampenedMaxAngularSpeed;
    [SerializeField]
    private float heartThrobSlowdownTime;

    private List<Rigidbody> _RigidBodies = new List<Rigidbody>();
    private List<PlayerPhysicsSection> _PhysicSections = new List<PlayerPhysicsSection>();

    private bool _IsDampeningMovement = false;
    private float _AngularDampen = 0.0f;
    private float _VelocityDampen = 0.0f;

    public float MaxSpeed
    {
        get { return maxSpeed; }
    }

    // Use this for initialization
    void Awake()
    {
        // PlayerDummy destroys a dummy's bodies, so the lists stay empty here. Every method below
        // then returns early at its HasRigidBodies check.
        if (GetComponent<PlayerDummy>() == null)
        {
            _RigidBodies.AddRange(this.GetComponentsInChildren<Rigidbody>());
            _PhysicSections.AddRange(this.GetComponentsInChildren<PlayerPhysicsSection>());
        }
    }

    /// <summary>
    /// Used for turning off rigidbody physics. Useful when death animations and other
    /// similar animations take over rigidbodies.
    /// </summary>
    public void ToggleKinematic( bool setKinematic )
    {
        if (!HasRigidBodies())
        {
            return;
        }

        for (int i = 0; i < _RigidBodies.Count; i++)
        {
            Rigidbody body = _RigidBodies[i];
            body.isKinematic = setKinematic;
        }
    }

    /// <summary>
    /// Used for analytical purposes.
    /// </summary>
    /// <returns>the average velocity of all rigidbodies</returns>
    public Vector3 GetAverageVelocity()
    {
        Vector3 velocitySum = Vector3.zero;

        if (!HasRigidBodies())
        {
            return velocitySum;
        }

        for( int i = 0; i < _RigidBodies.Count; i++ )
        {
            Rigidbody body = _RigidBodies[i];
            velocitySum += body.velocity;
        }

        return velocitySum / _RigidBodies.Count;
    }

    /// <summary>
    /// Used when we need to introduci new forces to the rigidbodies.
    /// </summary>
    public void AddForceToAllRigidbodies( Vector3 force )
    {
        if (!HasRigidBodies())
        {
            return;
        }

        for( int i = 0; i < _RigidBodies.Count; i++ )
        {
            Rigidbody body = _RigidBodies[i];
            body.AddForce( force, ForceMode.Force );
        }
    }

    /// <summary>
    /// Used to add impulse to ALL the rigid bodies. Useful if we want alter the driection
    /// of the player when hit with attacks.
    /// </summary>
    public void AddImpulseToAllRigidbodies( Vector3 impulse )
    {
        if( !HasRigidBodies() )
        {
            return;
        }

        for( int i = 0; i < _RigidBodies.Count; i++ )
        {
            Rigidbody body = _RigidBodies[i];
            body.AddForce( impulse, ForceMode.Impulse );
        }

        DampenSpeed();
    }

    /// <summary>
    /// Used to add impulse to the head rigid body incase we only want to introduce
    /// an impact effect to the head.
    /// </summary>
    public void AddImpulseToHead( Vector3 impulse )
    {
        if( _HeadRigidbody == null )
        {
            return;
        }

        _HeadRigidbody.AddForce( impulse, ForceMode.Impulse );
    }

    /// <summary>
    ///  Used to set the linear velocity of all the RigidBodies.
    /// </summary>
    public void SetAllRigidbodyLinearVelocities( Vector3 velocity )
    {
        if (!HasRigidBodies())
        {
            return;
        }

        for ( int i = 0; i < _RigidBodies.Count; i++ )
        {
            Rigidbody body = _RigidBodies[i];

            // Kinematic bodies are driven by animation (see ToggleKinematic), so their velocity is
            // left alone.
            if (!body.isKinematic)
            {
                body.velocity = velocity;
            }
        }
    }

    /// <summary>
    /// Used to provide an explosion effect on all rigid bodies instead of 
    /// each bodie respectively.
    /// </summary>
    public void Knockback( Vector3 originPosition, float pushAmount )
    {
        if (!HasRigidBodies())
        {
            return;
        }

        for( int i = 0; i < _RigidBodies.Count; i++ )
        {
            Rigidbody body = _RigidBodies[i];
            // Each body is pushed away from the origin along its own direction, with the same
            // magnitude whatever the distance. A body exactly at the origin normalizes to zero and
            // gets no push.
            body.AddForce( GetExplosionDirection( originPosition, body.transform.position, pushAmount ), ForceMode.Impulse );
		}
	}

    /// <summary>
    /// Used by Knockback, to indicate the direction of the explosion effect.
    /// </summary>
    private Vector3 GetExplosionDirection( Vector3 originPosition, Vector3 rigidBodyPosition, float pushAmount)
    {
        Vector3 forceDirection = rigidBodyPosition - originPosition;
        forceDirection.Normalize();
		return forceDirection * pushAmount;
    }

    /// <summary>
    /// Use this method when rigidbodies are exceeding their max velocity
    /// so we can keep them controlled.
    /// </summary>
    public void DampenSpeed()
    {
        if (!HasRigidBodies())
        {
            return;
        }

        for( int i = 0; i < _RigidBodies.Count; i++ )
        {
            Rigidbody body = _RigidBodies[i];

            // check our rigidbod'ies linear velocities and clamp them if they are exceeding their 
            // max values.
            if( body.velocity.sqrMagnitude > maxSpeed * maxSpeed )
            {
                body.velocity = Vector3.ClampMagnitude( body.velocity, maxSpeed );
            }

            // check our rigidbod'ies angular velocities and clamp them if they are exceeding their 
            // max values.
            if( body.angularVelocity.sqrMagnitude > maxAngularSpeed * maxAngularSpeed )
            {
                body.angularVelocity = Vector3.ClampMagnitude( body.angularVelocity, maxAngularSpeed );
            }
        }
    }

    /// <summary>
    /// Use this method when we need to dampen our speed. Dampening is useful when 
    /// we need to keep our rigidbodies inside a level during heavy velocity actions - dashing, melee, etc.
    /// </summary>
    public void DampenRigidBodies( float angularAmount, float velocityAmount )
    {
        if (!HasRigidBodies())
        {
            return;
        }

        // Have to multiple with -1 since we are doing velocity(or rotational force) * -1 force to apply dampening.
        angularAmount = (-1f) * Time.fixedDeltaTime * angularAmount;
        velocityAmount = (-1f) * Time.fixedDeltaTime * velocityAmount;

        for( int i = 0; i < _RigidBodies.Count; i++ )
        {
            Rigidbody body = _RigidBodies[i];

            // Check to make sure our current rigidbody is not kinematic.
            // We only want to dampen bodies that are driven by physics.
            if (!body.isKinematic)
            {
                // introduce our dampen velocity by adding velocity in the opposite direction.
                body.rigidbody.velocity += body.velocity * velocityAmount;
                // introduce our dampen angular velocity by adding angular velocity in the opposite direction.
                body.rigidbody.angularVelocity += body.angularVelocity * angularAmount;
            }
        }
    }

    /// <summary>
    /// Use this method if we need our rigidbodies to awake. We need our rigidbodies to be awake
    /// when we want them to send collision messages.
    /// </summary>
    public void KeepRigidbodiesAwake()
    {
        if (!HasRigidBodies())
        {
            return;
        }

        for( int i = 0; i < _RigidBodies.Count; i++ )
        {
            Rigidbody body = _RigidBodies[i];

            // check to make sure our body is not "sleeping". We need the body to stay awake so it can send messages
            // and be effected by forces and other physics.
            if( body.IsSleeping() )
            {
                body.WakeUp();
            }
        }
    }

    void FixedUpdate()
    {
        // current our limbs are inside a dampening area, introdce dampening.
        if( _IsDampeningMovement )
        {
            // This runs in FixedUpdate because the multipliers above are scaled by fixedDeltaTime.
            DampenRigidBodies( _AngularDampen, _VelocityDampen );
        }

        // Bodies are woken every physics step so sleeping limbs still raise the trigger enter/exit
        // events that drive IsInDampingArea.
        KeepRigidbodiesAwake();
    }

    /// <summary>
    /// Enters dampening mode since a player physic section is inside the dampening area.
    /// </summary>
    public void PhysicsSectionEnter( DampingArea dampingArea )
    {
        SetDampingAmount( dampingArea );
    }

    /// <summary>
    /// Exits dampening mode since a player physic section is no longer inside the dampening area.
    /// </summary>
    public void PhysicsSectionExit( DampingArea dampingArea )
    {
        SetDampingAmount( dampingArea );
    }

    private void SetDampingAmount( DampingArea dampingArea )
    {
        // Strength scales with how many sections are inside, at 1.5 per section. For example, 2
        // sections in an area with DampenVelocity 4 give 4 * 3 = 12. The section sets its own flag
        // before calling in, so an exiting section is already excluded. When the last one leaves,
        // both amounts become 0.
        float sectionCount = _PhysicSections.Count( physicsSection => physicsSection.IsInDampingArea ) * 1.5f;

        // set the angular dampen
        _AngularDampen = dampingArea.DampenAngular * sectionCount;
        // set the velocity dampen.
        _VelocityDampen = dampingArea.DampenVelocity * sectionCount;

        // since we have different sort of damping area, lets check to see if ANY of our physics sections
        // are still inside ANY of the dampening area.
        _IsDampeningMovement = _PhysicSections.Any( physicsSection => physicsSection.IsInDampingArea );
    }

    private bool HasRigidBodies()
    {
        return _RigidBodies != null && _RigidBodies.Count > 0;
    }
}
