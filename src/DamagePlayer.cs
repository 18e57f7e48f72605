/*
 * Hazard component that reacts to collisions and trigger entries: players are damaged and knocked
 * back, heart drops on the matching layer are only knocked back, and other colliders fall back to
 * the heart overlap check. With damageHeartOnly set, player detection is off and each frame a
 * small sphere around the hazard sends the damage amount to any heart targets inside it. In
 * challenge mode damage is applied directly with camera shake, vibration and an optional time
 * penalty; otherwise the current match type handles the hit and the player's invulnerability timer
 * starts.
 */
using System;
using UnityEngine;

public class DamagePlayer : MonoBehaviour
{
    public ChallengePlayScreen ChallengePlayScreenReference { get; set; }
    public bool isSelfDestructing;
    public bool canBeDisabled;
    public int howMuchDamage;
    public bool damageHeartOnly;
    public bool KnockBack;
    public bool KnockBackZeroVelocity;
    public float KnockBackAmount = 18;
    public int TimePenalty;

    public bool IsSelfDestructing
    {
        get
        {
            return isSelfDestructing;
        }
        set
        {
            isSelfDestructing = value;
        }
    }

    public bool CanBeDisabled
    {
        get
        {
            return canBeDisabled;
        }
        set
        {
            canBeDisabled = value;
        }
    }

    void Update()
    {
        HeartOverlapCheck();
    }

    private void HeartOverlapCheck()
    {
        if (!damageHeartOnly)
        {
            return;
        }

        // Radius 0.2 around the hazard's center; each overlapping collider with a HeartTarget gets
        // ProjectileHit once per frame while it stays inside.
        Collider[] hitColliders = Physics.OverlapSphere(transform.position, .2f);
        foreach (var hitCollider in hitColliders)
        {
            if (HasHeartTarget(hitCollider))
            {
                hitCollider.SendMessage("ProjectileHit", howMuchDamage);
            }
        }
    }

    private static bool HasHeartTarget(Collider hitCollider)
    {
        return hitCollider.GetComponent<HeartTarget>() != null;
    }

    /// <summary>
    /// Shared by enter, stay and trigger events; collision is null for triggers. A player who can't
    /// be damaged gets neither damage nor knockback, because of the early return.
    /// </summary>
    private void CheckOverlap(Collider collider, Collision collision)
    {
        ILavaActor lavaActor;
        if (TryGetLavaActor(collider, out lavaActor))
        {
            if (lavaActor is Player)
            {
                var player = PlayerManager.GetPlayerFromCollider(collider);
                if (CanDamagePlayer(player))
                {
                    ApplyDamageToPlayer(player, collision);
                }
                else
                {
                    return;
                }
            }
            SolveKnockbacks(collider, collision, lavaActor);
        }
        else
        {
            HeartOverlapCheck();
        }
    }

    private void ApplyDamageToPlayer(Player player, Collision collision)
    {
        if (player.IsInvulnerable && howMuchDamage >= 0)
        {
            return;
        }
        ApplyDamage(collision, player);
    }

    private bool TryGetLavaActor(Collider collider, out ILavaActor lavaActor)
    {
        lavaActor = null;
        if (DoesCollisionHavePlayer(collider))
        {
            lavaActor = PlayerManager.GetPlayerInterfaceFromCollider<ILavaActor>(collider);
        }
        else if (collider.gameObject.IsBlastopusByLayer())
        {
            lavaActor = collider.GetComponent<HeartDropPhysicsController>();
        }
        return lavaActor != null;
    }

    private bool CanDamagePlayer(Player player)
    {
        // Negative damage passes regardless of invulnerability; non-negative damage needs a
        // vulnerable player. Both also need the hazard delay controller's permission.
        return player != null
                && ((!player.IsInvulnerable && howMuchDamage >= 0) || howMuchDamage < 0)
                && CanPlayerHitHazard(player);
    }

    private bool CanPlayerHitHazard(Player player)
    {
        PlayerHazardDelayController delayController = player.GetComponent<PlayerHazardDelayController>();
        if (delayController != null)
        {
            return delayController.CanPlayerHitHazard();
        }
        // A player without the delay controller is never damaged or pushed.
        return false;
    }

    private bool DoesCollisionHavePlayer(Collider collider)
    {
        return !damageHeartOnly && collider.gameObject.IsPlayerByTag();
    }

    private void SolveKnockbacks(Collider collider, Collision collision, ILavaActor lavaActor)
    {
        Vector3 pushVector = GetPushVector(collider, collision);
        // Clearing velocity first makes the push the actor's whole motion instead of adding to it.
        if (KnockBackZeroVelocity)
        {
            lavaActor.ResetVelocity();
        }
        lavaActor.ApplyLavaPush(pushVector);
    }

    private Vector3 GetPushVector(Collider collider, Collision collision)
    {
        if (collision != null)
        {
            // With a collision, the push points opposite the first contact's normal, scaled to
            // KnockBackAmount.
            return Vector3.Normalize(-collision.contacts[0].normal) * KnockBackAmount;
        }
        // For triggers it points from the hazard to the collider: an offset of (3,4,0) normalizes
        // to (0.6,0.8,0) and, with the default 18, becomes (10.8,14.4,0).
        return Vector3.Normalize(collider.transform.position - transform.position) * KnockBackAmount;
    }

    private void ApplyDamage(Collision collision, Player player)
    {
        if (PlayerOptions.Instance.IsInChallengeMode)
        {
            // The screen is looked up lazily and kept; only the time penalty below uses it.
            TryGetChallengePlayScreen();
            if (collision == null)
            {
                player.TakeDamage(player.GetPlayerPosition(), howMuchDamage, true);
            }
            else
            {
                player.TakeDamage(collision.contacts[0].point, howMuchDamage, true);
            }
            CameraController.Instance.Shake(0.7f);
            player.SetControllerVibrate(0.3f, 0.7f, 0.3f);

            if (TimePenalty > 0)
            {
                ChallengePlayScreenReference.PenaltyHit(TimePenalty, player.GetPlayerPosition());
            }
        }
        else
        {
            // Outside challenge mode the match type decides the outcome; afterwards, while
            // IsInvulnerable holds, CanDamagePlayer skips non-negative damage.
            MatchTypeController.CurrentMatchType.OnPlayerHitHazard(player);
            player.StartInvulnerablilityTimer();
        }
    }

    private void TryGetChallengePlayScreen()
    {
        if(ChallengePlayScreenReference == null)
        {
            ChallengePlayScreenReference = FindObjectOfType<ChallengePlayScreen>();
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        CheckOverlap(collision.collider, collision);
    }

    void OnTriggerEnter(Collider collider)
    {
        CheckOverlap(collider, null);
    }

    /// <summary>
    /// Runs every physics step while touching, so repeat hits are limited only by invulnerability
    /// and the delay controller.
    /// </summary>
    void OnCollisionStay(Collision collision)
    {
        CheckOverlap(collision.collider, collision);
    }
}
