/*
 * Removes every joint, rigidbody, collider and particle system from this object and its children
 * when it wakes, leaving its other components in place.
 */
using UnityEngine;

public class PlayerDummy : MonoBehaviour
{
    void Awake()
    {
        Joint[] joints = GetComponentsInChildren<Joint>();
        Rigidbody[] rigidbodies = GetComponentsInChildren<Rigidbody>();
        Collider[] colliders = GetComponentsInChildren<Collider>();
        ParticleSystem[] particleSystems = GetComponentsInChildren<ParticleSystem>();

        // Joints go first because each one requires a Rigidbody.
        DestroyPhysics( joints );
        DestroyPhysics( rigidbodies );
        DestroyPhysics( colliders );
        DestroyPhysics( particleSystems );
    }

    private void DestroyPhysics( Component[] components )
    {
        foreach( Component comp in components )
        {
            // Destroy removes the component at the end of the frame, not at once.
            Destroy( comp );
        }
    }

	// Use this for initialization
	void Start ()
    {
	    
	}
	
	// Update is called once per frame
	void Update ()
    {
	    
	}
}
