using UnityEngine;

/// <summary>
/// Added to a spawned particle effect: destroys the effect's object once its particle system has
/// nothing left alive.
/// </summary>
public class AutoDestructParticleSystem : MonoBehaviour
{
	private ParticleSystem _ParticleSystem;

	private void Start()
	{
		_ParticleSystem = GetComponent<ParticleSystem>();
	}

	private void Update()
	{
		if (_ParticleSystem == null || !_ParticleSystem.IsAlive())
		{
			Destroy(gameObject);
		}
	}
}
