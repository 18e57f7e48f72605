using UnityEngine;


/// <summary>
/// Grid glass.
/// </summary>
public class gridGlass : MonoBehaviour, IExplosionAffector
{
    public int hitsUntilShatter; // Set this to the number of hits a player has to land before it shatters.
    public float MinVelocityForHit;
    public float InstantShatterVelocity = 250f;

    private int hitsLeft;

    private void Awake()
    {
        PreGameState.OnLoadedMatch += OnLoadedMatch;
    }

    private void Start()
    {
        hitsLeft = hitsUntilShatter;
    }

    private void OnDestroy()
    {
        PreGameState.OnLoadedMatch -= OnLoadedMatch;
    }

    private void OnLoadedMatch()
    {
        // Register as Dynamic GridGlass
        SingletonBase<WorldManager>.Instance.AddDynamicObject(this.gameObject);
    }

    public void RoundReset()
    {
        // Shatter only deactivates the block, so a reset can bring it back with full hits.
        gameObject.SetActive(true);
        hitsLeft = hitsUntilShatter;
    }

    private void OnCollisionEnter(Collision collision)
    {
        float maxAlignmentFactor = GetMaxDotProduct(collision);

        // Only players or Blastopus count, and only when moving at least 25% along a contact
        // normal, so glancing scrapes are ignored.
        bool isValidHitByPlayerOrBlastopus = (collision.gameObject.IsPlayerByTag() || collision.gameObject.IsBlastopusByLayer()) && Mathf.Abs(maxAlignmentFactor) >= .25f;
        if (collision.rigidbody != null)
        {
            // Thresholds are compared with squared speed, so 250 means a speed of about 15.8.
            if (collision.relativeVelocity.sqrMagnitude > InstantShatterVelocity && isValidHitByPlayerOrBlastopus)
            {
                Shatter();
                return;
            }
        }

        // An instant shatter returns early, so the same impact does not shatter the glass again.
        if (collision.rigidbody != null)
        {
            if (collision.relativeVelocity.sqrMagnitude > MinVelocityForHit && isValidHitByPlayerOrBlastopus)
            {
                hitsLeft--;

                if (hitsLeft <= 0)
                {
                    Shatter();
                }
            }
        }
    }

    private static float GetMaxDotProduct(Collision collision)
    {
        float maxAlignmentFactor = 0f;
        // A static collider has no rigidbody, and so no velocity to align with a contact.
        if (collision.rigidbody == null)
            return maxAlignmentFactor;
        foreach (ContactPoint contact in collision.contacts)
        {
            float alignmentFactor = Mathf.Abs(Vector3.Dot(collision.rigidbody.velocity.normalized, contact.normal));

            if (alignmentFactor > maxAlignmentFactor)
                maxAlignmentFactor = alignmentFactor;
        }

        return maxAlignmentFactor;
    }

    private void Shatter()
    {
        SingletonBase<EffectController>.Instance.SpawnShatter(transform.position);

        gameObject.SetActive(false);

        SingletonBase<SFXManager>.Instance.PlaySound("SFX_GridShatter", 1f, false);

        AchievementsController.IncrementStatAchievement(StatName.ShatteredBlockOfIce);
    }

    public void IsInExplosionRadius(Vector3 direction) 
    {
        Shatter();
    }
} // END CLASS: gridGlass
