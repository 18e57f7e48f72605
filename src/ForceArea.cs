/*
 * Pushes players and heart-drop objects along this object's up axis, either once when they enter
 * (burst) or on every trigger-stay step (constant). Players are recognized through a collider map
 * that is filled as players are added and cleared when a match loads. A player is pushed at most
 * once per frame even when several of its colliders touch the trigger, because the list of players
 * already pushed is cleared only in Update. Constant force is scaled by frame time and by a global
 * time factor.
 */
using System.Collections.Generic;
using UnityEngine;

public class ForceArea : MonoBehaviour
{
	public float ForceAmount;
    public bool IsBurstForce;

    /// <summary>
    /// Players already pushed since the last Update; this stops a player with several colliders
    /// from being pushed more than once.
    /// </summary>
    private List<PlayerPhysicsController> playersAffectedThisFrame;

    /// <summary>
    /// Maps every known player collider to that player's physics controller.
    /// </summary>
    private Dictionary<Collider, PlayerPhysicsController> possiblePlayerColliders = new Dictionary<Collider, PlayerPhysicsController>();

	void Start()
	{
		PreGameState.OnLoadedMatch += OnMatchLoaded;
        PlayerManager.PlayerAdded += PlayerAdded;

        playersAffectedThisFrame = new List<PlayerPhysicsController>();
	}

	void OnDestroy()
	{
		PreGameState.OnLoadedMatch -= OnMatchLoaded;
        PlayerManager.PlayerAdded -= PlayerAdded;
	}

	void OnMatchLoaded()
	{
        possiblePlayerColliders.Clear();
	}

    void PlayerAdded(Player player)
    {
        foreach (var col in player.PlayerColliders)
        {
            // Dictionary.Add throws if the same collider is added twice before the map is cleared
            // on match load.
            possiblePlayerColliders.Add(col, player.PhysicsController);
        }
    }

    void Update()
    {
        playersAffectedThisFrame.Clear();
    }

    private void OnTriggerEnter(Collider collider)
    {
        IForceAreaActor forceAreaActor;
        if (TryGetForceActor(collider, out forceAreaActor))
        {
            if (IsBurstForce)
                ApplyBurst(forceAreaActor);
            else
                ApplyConstantForce(forceAreaActor);
        }
    }

    private void OnTriggerStay(Collider collider)
    {
        // A burst area pushes once, on entering.
        IForceAreaActor forceAreaActor;
        if (!IsBurstForce && TryGetForceActor(collider, out forceAreaActor))
        {
            ApplyConstantForce(forceAreaActor);
        }
    }

    private bool TryGetForceActor(Collider collider, out IForceAreaActor forceAreaActor)
    {
        forceAreaActor = null;

        if (!ShouldSkipCollider(collider) )
        {
            // The player is recorded before its interface is looked up, so the player's other
            // colliders are skipped for the rest of this frame.
            playersAffectedThisFrame.Add(possiblePlayerColliders[collider]);
            forceAreaActor = PlayerManager.GetPlayerInterfaceFromCollider<IForceAreaActor>(collider);
        }
        else if (collider.gameObject.IsBlastopusByLayer())
        {
            // Non-player objects on the heart-drop layer act through their
            // HeartDropPhysicsController.
            forceAreaActor = collider.gameObject.GetComponent<HeartDropPhysicsController>();
        }

        return !(forceAreaActor == null);
    }

    bool ShouldSkipCollider(Collider collider)
    {
        return !possiblePlayerColliders.ContainsKey(collider) || playersAffectedThisFrame.Contains(possiblePlayerColliders[collider]);
    }

    private void ApplyBurst(IForceAreaActor forceAreaActor)
    {
        forceAreaActor.ApplyBurstForce(this.transform.up * ForceAmount);
    }

    private void ApplyConstantForce(IForceAreaActor forceAreaActor)
    {
        // For example, ForceAmount 100 at 60 fps with a time factor of 1 gives a push of about
        // 1.67 along up each frame.
        forceAreaActor.ApplyConstantForce(this.transform.up * (ForceAmount * Time.deltaTime * SingletonBase<TimeController>.Instance.TimeOffsetForForce));
    }

    private void OnDrawGizmos()
    {
       Gizmos.DrawRay(this.transform.position, this.transform.up);
    }
}
