using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns the effects shared by every level: impact sparks, the shatter of a glass block, the
/// splash of a narwhal leaving an anti-gravity zone, and the Gladiator leader's shine. Reset
/// removes every effect it spawned that is still alive.
/// </summary>
public class EffectController : SingletonBase<EffectController>
{
	[SerializeField]
	private GameObject _ImpactParticlesPrefab;
	[SerializeField]
	private GameObject _ShatterPrefab;
	[SerializeField]
	private GameObject _AntiGravitySplashPrefab;
	[SerializeField]
	private GameObject _ShinePrefab;

	private List<GameObject> _SpawnedEffects = new List<GameObject>();

	public void Reset()
	{
		foreach (GameObject effect in _SpawnedEffects)
		{
			if (effect != null)
			{
				Destroy(effect);
			}
		}
		_SpawnedEffects.Clear();
	}

	public void SpawnImpactParticles(Vector3 position)
	{
		SpawnParticles(_ImpactParticlesPrefab, position, Quaternion.identity);
	}

	public void SpawnShatter(Vector3 position)
	{
		SpawnParticles(_ShatterPrefab, position, Quaternion.identity);
	}

	/// <summary>
	/// The splash comes out at the player, turned by angle degrees about the view axis (0 is
	/// upright).
	/// </summary>
	public void SpawnAntiGravitySplash(Player player, float angle)
	{
		SpawnParticles(_AntiGravitySplashPrefab, player.GetPlayerPosition(), Quaternion.Euler(0f, 0f, angle));
	}

	/// <summary>
	/// The shine is not a burst: it stays until Reset, and its owner moves it.
	/// </summary>
	public GameObject SpawnShine(Vector3 position)
	{
		return Spawn(_ShinePrefab, position, Quaternion.identity);
	}

	/// <summary>
	/// Particle bursts remove themselves once their particles are gone.
	/// </summary>
	private void SpawnParticles(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		GameObject effect = Spawn(prefab, position, rotation);
		if (effect != null && effect.GetComponent<ParticleSystem>() != null)
		{
			effect.AddComponent<AutoDestructParticleSystem>();
		}
	}

	private GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		if (prefab == null)
		{
			Debug.LogWarning("EffectController: no prefab set for this effect");
			return null;
		}

		_SpawnedEffects.RemoveAll(effect => effect == null);

		GameObject spawned = Instantiate(prefab, position, rotation) as GameObject;
		_SpawnedEffects.Add(spawned);
		return spawned;
	}
}
