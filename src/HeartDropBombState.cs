/*
 * Turns a heart into a growing explosion. On entry iTween animates a radius from _StartRadius to
 * _EndRadius over _ExplosionTime. On each update, every player heart inside that radius loses one
 * heart once. When the animation ends, the bomb stops its physics and destroys itself shortly
 * after.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeartDropBombState : HeartDropObjectBaseState {
	[SerializeField] private float _ExplosionTime;
	[SerializeField] private float _StartRadius = 1f;
	[SerializeField] private float _EndRadius = 3f;
	[SerializeField] private iTween.EaseType _ExplosionEaseType = iTween.EaseType.linear;
	[SerializeField] private tk2dSprite _BlastRadiusSprite;
	[SerializeField] private tk2dSprite _BlastAreaSprite;

	private List<Player> _HitPlayers = new List<Player>();
	private float _Radius;

	public override void Enter () {
		// iTween calls RadiusChanged and BombFinished by name as messages on this GameObject, so
		// renaming those methods silently breaks the callbacks.
		iTween.ValueTo(gameObject, iTween.Hash("from", _StartRadius, "to", _EndRadius, "time", _ExplosionTime, 
			"easetype", _ExplosionEaseType, "onupdate", "RadiusChanged", "oncomplete", "BombFinished"));
		SetBlastRadius();
		base.Enter();
	}

	private void SetBlastRadius(){
		// Multiplies the sprite's existing scale by four times the end radius, e.g. 3 gives a
		// factor of 12, the same factor SetBlastArea uses for the growing area.
		_BlastRadiusSprite.scale *= _EndRadius * 4f;
	}

	private void SetBlastArea(float radius){
		_BlastAreaSprite.scale = Vector3.one * radius * 4f;
	}

	private void RadiusChanged(float radiusValue){
		Collider[] colliders = Physics.OverlapSphere(transform.position, radiusValue);
		_Radius = radiusValue;
		foreach (Collider col in colliders) {
			if(col.CompareTag("PlayerHeart")) {
				Player hitPlayer = PlayerManager.GetPlayerFromCollider(col);
				// _HitPlayers ensures a player is hit at most once per explosion, even though the
				// sphere overlaps them on many updates.
				if(hitPlayer != null && !_HitPlayers.Contains(hitPlayer)) {
					hitPlayer.HeartHit(transform.position, 1);
					_HitPlayers.Add(hitPlayer);
				}
			}
		}

		SetBlastArea(radiusValue);
	}

	private void OnDrawGizmos(){
		Gizmos.DrawWireSphere(transform.position, _Radius);
	}

	private void BombFinished(){
		TurnOffPhysics();
		StartCoroutine(DisableHeartDrop());
	}

	private void TurnOffPhysics(){
		_RigidBody.useGravity = false;
		collider.enabled = false;
	}

	private IEnumerator DisableHeartDrop(){
		RemoveAsPointOfInterest();
		collider.enabled = false;
		yield return new WaitForSeconds(0.3f);
		Destroy(gameObject);
	}
}
