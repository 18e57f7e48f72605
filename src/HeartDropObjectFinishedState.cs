/*
 * Plays the end of a heart. It hides the sprite and spawns crack particles plus either miss or get
 * particles, depending on PointType. It drops the heart from the points of interest and disables
 * its collider, then after 1.5 seconds destroys the particles and the heart. PointType must be set
 * before Enter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeartDropObjectFinishedState : HeartDropObjectBaseState {
	[SerializeField] private GameObject _HeartCrackParticles;
	[SerializeField] private ParticleSystem _MissParticles;
	[SerializeField] private ParticleSystem _GetParticles;

	private Vector3 _ParticleOffset = new Vector3(0f, 0f, 5f);
	private List<GameObject> _ParticleSystems = new List<GameObject>();

	public HeartDropPlayerPointType PointType { get; set; }

	public override void Enter(){
		HideHeartSprite();
		SpawnParticleSystems();
		StartCoroutine(DisableHeartDrop());
		base.Enter();
	}

	private void SpawnParticleSystems(){
		GameObject crackParticles = SpawnHeartCrackParticles();
		_ParticleSystems.Add(crackParticles);
		GameObject particleSystem;
		// Gamepad results come from the life timer running out, so they show the miss particles;
		// the other side gets the get particles.
		if (PointType == HeartDropPlayerPointType.Gamepad) {
			particleSystem = Instantiate(_MissParticles.gameObject, transform.position + _ParticleOffset, Quaternion.identity) as GameObject;
		} else {
			particleSystem = Instantiate(_GetParticles.gameObject, transform.position + _ParticleOffset, Quaternion.identity) as GameObject;
		}
		_ParticleSystems.Add(particleSystem);
	}

	private GameObject SpawnHeartCrackParticles(){
		// A missing crack prefab yields null here rather than an instance.
		if (_HeartCrackParticles == null) {
			return null;
		}
		return Instantiate(_HeartCrackParticles, transform.position + _ParticleOffset, Quaternion.identity) as GameObject;
	}

	private IEnumerator DisableHeartDrop(){
		RemoveAsPointOfInterest();
		collider.enabled = false;
		yield return new WaitForSeconds(1.5f);
		for (int i = _ParticleSystems.Count - 1; i >= 0; i--) {
			Destroy(_ParticleSystems[i]);
		}
		Destroy(gameObject);
	}

	private void HideHeartSprite(){
		var heartSprite = GetComponentInChildren<tk2dSprite>();
		if (heartSprite == null) {
			return;
		}
		heartSprite.gameObject.SetActive(false);
	}
}
