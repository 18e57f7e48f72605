/*
 * Runs the explosion. On Enter it tweens a radius from start to end over the explosion time, hides
 * the model, freezes physics and shakes the camera. Each UpdateState while exploding overlaps two
 * spheres, one of the current radius and one of the radius plus a buffer. Explosion affectors
 * inside the inner sphere are notified once per collider, and hearts inside it are hit once per
 * player; hearts reaching the outer sphere slow time once per player. When the tween completes,
 * players found only in the outer sphere are scored as near misses, the blast area fades over the
 * linger time, and the state reports Exploding finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class BombExplosionState : BombBaseState 
{
	[SerializeField]
		private float _StartRadius = 1.0f;
	[SerializeField]
		private float _EndRadius = 3.0f;
	[SerializeField]
		private float _SlowdownBufferArea = 0.5f;
	[SerializeField]
		private float _ExplosionTime = 1.0f;
	[SerializeField]
		private float _LingerTime = 0.5f;
	[SerializeField]
		private iTween.EaseType _ExplosionEaseType = iTween.EaseType.linear;

	[SerializeField]
		private tk2dSprite _BlastRadiusSprite;
	[SerializeField]
		private tk2dSprite _BlastAreaSprite;

	private bool _IsExploding = false;
	private float _Radius = 0;
	
	/// <summary>
	/// Separate lists make each player handled at most once by the inner check and once by the
	/// slowdown check.
	/// </summary>
	private List<Player> _HitPlayers = new List<Player>();
	private List<Player> _SlowdownHitPlayers = new List<Player>();
	/// <summary>
	/// Only the first heart hit of this explosion increments the secondary score.
	/// </summary>
	private bool _HasHitPlayer = false;
	
	private List<Collider> _HitExplosionAffectors = new List<Collider>();
		
	public override void Enter()
	{
		// iTween calls RadiusChanged on each step and BombFinished on completion by method name,
		// so those names must match the methods below.
		iTween.ValueTo(gameObject, iTween.Hash("from", _StartRadius, "to", _EndRadius, "time", _ExplosionTime, "easetype", _ExplosionEaseType, "onupdate", "RadiusChanged", "oncomplete", "BombFinished"));
		SingletonBase<SFXManager>.Instance.PlayBombExplosion();
		
		_IsExploding = true;
		SetBombObjectState(false);
		TurnOffPhysics();	
		SetBlastRadius();
		_BlastRadiusSprite.SetAlpha(1.0f);
		_BlastAreaSprite.SetAlpha(1.0f);

		SingletonBase<CameraController>.Instance.Shake(0.8f, new Vector3(0.3f, 0.3f, 0.3f), 0.0f, gameObject);
		base.Enter();
	}

	private void SetBlastRadius()
	{
		_BlastRadiusSprite.transform.rotation = Quaternion.identity;
	}
	
	private void SetBlastArea(float radius)
	{
		// The sprite scale is four times the radius, e.g. radius 3 gives scale 12.
		_BlastAreaSprite.scale = Vector3.one * (radius * 4.0f);
		_BlastAreaSprite.transform.rotation = Quaternion.identity;
	}
	
	public override void UpdateState()
	{
		if(_IsExploding == false)
			return;
			
		CheckForEnvironmentalExplosions();
		CheckForHeartOverlap(Physics.OverlapSphere(transform.position, _Radius), _HitPlayers, (player) => 
		{
			if(_HasHitPlayer == false)
			{
				MatchTypeController.CurrentMatchType.IncrementSecondaryScoreVariable(1, 1);
				_HasHitPlayer = true;
				SingletonBase<SFXManager>.Instance.PlayStarwhalHitByBomb();
			}
			player.HeartHit(player.HeartSection.transform.position, 1);
			player.PlayHeartCrack();
			Vector3 direction = player.GetPlayerPosition() - transform.position;
			player.AddImpulseToAllRigidbodies(direction);
			player.SetControllerVibrate(0.3f, 0.7f, 0.3f);
		});
		
		// The outer sphere also contains every heart inside the inner one, so a hit player slows
		// time as well.
		CheckForHeartOverlap(Physics.OverlapSphere(transform.position,  _Radius + _SlowdownBufferArea), _SlowdownHitPlayers, (player) => 
		{
			SingletonBase<TimeController>.Instance.SlowDownTime();
		});	
		base.UpdateState();
	}
	
	private void CheckForEnvironmentalExplosions()
	{
		Collider[] colliders = Physics.OverlapSphere(transform.position,  _Radius);
		foreach(Collider collider in colliders)
		{
			// Keyed by collider, so an object with several colliders can be notified once per
			// collider.
			if(_HitExplosionAffectors.Contains(collider))
				continue;
					
			IExplosionAffector affector = collider.gameObject.GetComponentInterface<IExplosionAffector>();
			if(affector == null)
			{
				// Falls back to the root object when the collider's own object has no affector.
				affector = collider.transform.root.gameObject.GetComponentInterface<IExplosionAffector>();
			}
			
			if(affector != null)
			{
				affector.IsInExplosionRadius((collider.transform.position - transform.position).normalized);
				_HitExplosionAffectors.Add(collider);
			}
		}
	}
	
	private void CheckForHeartOverlap(Collider[] colliders, List<Player> hitList, System.Action<Player> overlapAction)
	{
		foreach(Collider collider in colliders)
		{
			if(collider.CompareTag("PlayerHeart"))
			{
				Player player = PlayerManager.GetPlayerFromCollider(collider);
				if(player != null && hitList.Contains(player) == false)
				{
					if(overlapAction != null) overlapAction(player);
					hitList.Add(player);
				}
			}
		}		
	}
	
	private void RadiusChanged(float radiusValue)
	{
		_Radius = radiusValue;
		SetBlastArea(radiusValue);
	}	
	
	private void BombFinished()
	{
		CheckForNearMisses();
		StartCoroutine(DelayForLinger());
	}
	
	private void CheckForNearMisses()
	{
		// Example: outer list {A, B, C} and inner list {A} give 2 near misses, passed as the count
		// to the primary score.
		int nearMisses =_SlowdownHitPlayers.Count((player) => { return _HitPlayers.Contains(player) == false; });
		MatchTypeController.CurrentMatchType.IncrementPrimaryScoreVariable(2, nearMisses);
	}
	
	private void TurnOffPhysics()
	{
		transform.rotation = Quaternion.identity;
		// Angular velocity is only written while the body is still dynamic, before it is made
		// kinematic below.
		if(_RigidBody.isKinematic == false)
		{
			_RigidBody.angularVelocity = Vector3.zero;
		}
		_RigidBody.isKinematic = true;
		_RigidBody.useGravity = false;
		collider.enabled = false;
	}
	
	/// <summary>
	/// Hides the radius ring, fades the area sprite over the linger time, and only then ends the
	/// explosion.
	/// </summary>
	private IEnumerator DelayForLinger()
	{
		collider.enabled = false;
		_BlastRadiusSprite.SetAlpha(0.0f);
		FadeBlastEffect(_LingerTime);
		yield return new WaitForSeconds(_LingerTime);
		_IsExploding = false;
		StateFinished(BombState.Exploding);
	}
	
	private void FadeBlastEffect(float time)
	{
		// The tween runs on the sprite's object, so onupdatetarget routes the alpha callbacks back
		// to this component.
		iTween.ValueTo(_BlastAreaSprite.gameObject, iTween.Hash("from", _BlastAreaSprite.color.a, "to", 0f, "time", time, "onupdate", "BlastEffectAlphaUpdated", "onupdatetarget", gameObject));
	}
	
	private void BlastEffectAlphaUpdated(float alpha)
	{
		_BlastAreaSprite.SetAlpha(alpha);
	}
	
	private void OnDrawGizmos()
	{
		Gizmos.color = Color.white;
		Gizmos.DrawWireSphere(transform.position, _Radius);
		
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(transform.position, _Radius + _SlowdownBufferArea);
	}
}
