/*
 * On hitting a player who may currently take hazard hits, or an object that IsBlastopusByLayer
 * accepts, spawns the optional impact particles at the first contact point and plays an acid or
 * lava sound chosen by isSludge.
 */
using System;
using UnityEngine;

public class LavaBehavior : MonoBehaviour
{
	private void OnCollisionEnter(Collision collision)
	{
		if (this.CanSpawnParticles(collision))
		{
			this.SpawnParticles(collision);
			this.PlaySFX();
		}
	}

	private bool CanSpawnParticles(Collision collision)
	{
		if (collision.gameObject.IsPlayerByTag() && this.CanPlayerHitHazard(PlayerManager.GetPlayerFromCollider(collision.collider)))
		{
			return true;
		}
		if (collision.gameObject.IsBlastopusByLayer())
		{
			return true;
		}
		return false;
	}

	private void SpawnParticles(Collision collision)
	{
		if (this.ParticleForPlayer != null)
		{
			GameObject playerParticles = UnityEngine.Object.Instantiate(this.ParticleForPlayer, collision.contacts[0].point, Quaternion.identity) as GameObject;
			// Parented to the object that was hit so the effect moves with it.
			playerParticles.transform.parent = collision.transform;
		}
		if (this.ParticleForLava != null)
		{
			GameObject lavaParticles = UnityEngine.Object.Instantiate(this.ParticleForLava, collision.contacts[0].point, Quaternion.identity) as GameObject;
			// Parented to the current level instead, and turned -90 degrees about X.
			lavaParticles.transform.parent = SingletonBase<LevelManager>.Instance.CurrentLevel.transform;
			lavaParticles.transform.rotation = Quaternion.Euler(new Vector3(-90f, 0f, 0f));
		}
	}

	private void PlaySFX()
	{
		if (this.isSludge)
		{
			SingletonBase<SFXManager>.Instance.PlayAcidHit();
		}
		else
		{
			SingletonBase<SFXManager>.Instance.PlayRandomLavaHit();
		}
	}

	private bool CanPlayerHitHazard(Player player)
	{
		PlayerHazardDelayController delayController = player.GetComponent<PlayerHazardDelayController>();
		// A player without a PlayerHazardDelayController never counts as hittable.
		return delayController != null && delayController.CanPlayerHitHazard();
	}

	public GameObject ParticleForPlayer;

	public GameObject ParticleForLava;

	[SerializeField]
	private bool isSludge;
}
