/*
 * Handles a heart while the touch is held. Entering starts a short initial timer and attaches drag
 * particles. When the timer ends, the heart draws its first power tier. In a HeartDrop match it
 * then keeps scaling up and drawing the next tier until power or tiers run out. Releasing the
 * touch either reports the last tier through SpawnFinished or cancels the spawn, returning power
 * and destroying the heart. SetupPowerController must be called before the timer ends.
 */
using UnityEngine;
using System.Collections;

public class HeartDropObjectSpawnState : HeartDropObjectBaseState {
	[SerializeField] private UnityEngine.ParticleSystem _DragParticles;
	[SerializeField] private float _InitialSpawnTime = 0.5f;
	[SerializeField] private float _ScaleUpTweenTime = 0.8f;

	/// <summary>
	/// Becomes true only when the initial timer ends; it decides whether a release finishes or
	/// cancels the spawn.
	/// </summary>
	private bool _CanSpawn;
	private IndependentTimer _InitialSpawnTimer;
	private HeartDropPowerController _PowerController;
	private GameObject _SpawnedParticles;
	private HeartDropPowerTier _CurrentPowerTier;

	public event System.Action<HeartDropPowerTier> SpawnFinished;

	public override void InitializeState(){
		InitializeSpawnTimer();
		base.InitializeState();
	}

	private void InitializeSpawnTimer(){
		_InitialSpawnTimer = gameObject.AddComponent<IndependentTimer>();
		_InitialSpawnTimer.TimerFinished += InitialSpawnFinished;
	}

	public override void Enter () {
		SetHeartSpriteAlpha(0.4f);
		_InitialSpawnTimer.StartTimer(_InitialSpawnTime);
		SpawnDragParticles();
		base.Enter();
	}

	private void SpawnDragParticles(){
		_SpawnedParticles = Instantiate(_DragParticles.gameObject, transform.position, Quaternion.identity) as GameObject;
		_SpawnedParticles.transform.parent = transform;
		_SpawnedParticles.transform.localPosition = Vector3.zero;
	}

	public override void Exit(){
		// The drag particles are parented to the heart, so they are removed here rather than
		// staying on the active heart.
		Destroy(_SpawnedParticles);
		base.Exit();
	}

	private void InitialSpawnFinished(){
		SetHeartSpriteAlpha(1f);

		_CanSpawn = true;
		HeartDropPowerTier powerTier;
		if (_PowerController.TryGetPower(out powerTier)) {
			_CurrentPowerTier = powerTier;
		}
		if (MatchTypeController.IsCurrentMatchType(MatchType.HeartDrop)) {
			StartLinearTween();
		}
		AddAsPointOfInterest();
	}

	public void SetupPowerController(HeartDropPowerController powerController){
		_PowerController = powerController;
	}

	public void TouchEnded(){
		// A release before the initial timer ends cancels the spawn.
		if (_CanSpawn) {
			FinishSpawning();
		} else {
			EndSpawn();
		}
	}

	public void EndSpawn(){
		// EndSpawn calls Exit itself, so the state stops being current and pending tween callbacks
		// return early.
		_CanSpawn = false;
		RestorePoints();
		RemoveAsPointOfInterest();
		StartCoroutine(DelayDestroy());
		Exit();
	}

	private void RestorePoints(){
		// Gives back the last drawn tier's PointValue as power; nothing is given back when no tier
		// was drawn.
		if (_PowerController == null || _CurrentPowerTier == null) {
			return;
		}
		_PowerController.RestorePower(_CurrentPowerTier.PointValue);
	}

	private IEnumerator DelayDestroy() {
		yield return new WaitForFixedUpdate();
		RemoveAsPointOfInterest();
		Destroy(this.gameObject);
	}

	private void AddAsPointOfInterest(){
		if (LevelManager.Instance.CurrentLevel != null && !LevelManager.Instance.CurrentLevel.PointsOfInterest.Contains(gameObject)){
			LevelManager.Instance.CurrentLevel.PointsOfInterest.Add(gameObject);
		}
	}

	/// <summary>
	/// Each tier sets an absolute target scale, e.g. 1.5 then 2, so the heart grows tier by tier.
	/// The name lets FinishSpawning stop this tween.
	/// </summary>
	private void StartLinearTween(){
		if (!_IsCurrentActiveState) {
			return;
		}
		float desiredScale = _CurrentPowerTier.ScaleAmount;
		iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one * desiredScale, "time", _ScaleUpTweenTime, 
			"oncomplete", "LinearScaleFinished", "ignoretimescale", true, "name", "LinearTween"));
	}

	private void LinearScaleFinished(){
		if (!_IsCurrentActiveState) {
			return;
		}
		HeartDropPowerTier powerTier;
		if (_PowerController.TryGetPower(out powerTier)){
			_CurrentPowerTier = powerTier;
			StartCoroutine(WaitForNextTween());
		}
	}

	private IEnumerator WaitForNextTween(){
		// Waits the rest of the tier's spawn time after the tween, at least 0.1 seconds: a
		// 1.5-second tier gives 1.5 - 0.8 = 0.7 seconds, and a 0.8-second tier gives 0.1.
		float tweenDelay = Mathf.Clamp(_CurrentPowerTier.SpawnTime - _ScaleUpTweenTime, 0.1f, _CurrentPowerTier.SpawnTime);
		yield return new WaitForSeconds(tweenDelay);
		StartLinearTween();
	}

	private void FinishSpawning(){
		if (_CurrentPowerTier == null) {
			EndSpawn();
			return;
		}
		// Stops the scale tween and the pending wait, so no further tier is drawn after release.
		iTween.StopByName(gameObject, "LinearTween");
		StopAllCoroutines();
		if (SpawnFinished != null) {
			SpawnFinished(_CurrentPowerTier);
		}
	}
}
