/*
 * First bomb state. Entering it spends one charge, starts a timer, gives a random spin and scales
 * the model up. A release before the timer ends cancels the spawn: the charge is refunded and the
 * bomb is destroyed after the next fixed update. Once the timer ends, the model is shown and the
 * bomb becomes a point of interest, and a release then reports Spawning finished.
 */
using UnityEngine;
using System.Collections;

public class BombSpawnState : BombBaseState 
{
	[SerializeField]
		private float _InitialSpawnTime = 0.5f;
		
	private IndependentTimer _InitialSpawnTimer;

	public override void InitializeState()
	{
		InitializeSpawnTimer();
		base.InitializeState();
	}
	
	private void InitializeSpawnTimer()
	{
		_InitialSpawnTimer = gameObject.AddComponent<IndependentTimer>();
		_InitialSpawnTimer.TimerFinished += InitialSpawnFinished;	
	}

	public override void Enter()
	{		
		_PowerMeter.GetPower();

		_InitialSpawnTimer.StartTimer(_InitialSpawnTime);
		AddRandomSpin();
		ScaleBombUp(_InitialSpawnTime);

		base.Enter();
	}
	
	private void AddRandomSpin()
	{
		Vector3 randomDirection = VectorE.GetRandomVector3(0, 1.0f);
		_RigidBody.angularVelocity = randomDirection;
	}

	private void InitialSpawnFinished()
	{
		SingletonBase<SFXManager>.Instance.PlaySound("SFX_BombReady", 1.0f, false);
		SetBombObjectState(true);
		AddAsPointOfInterest();
	}
	
	public override void TouchEnded()
	{
		// Whether the timer is still running decides between cancelling and finishing the spawn.
		if(_InitialSpawnTimer.IsRunning)
		{
			_InitialSpawnTimer.StopTimer();
			EndSpawn();
		}
		else
		{
			FinishSpawning();
		}
	}
	
	private void EndSpawn()
	{
		_PowerMeter.RestorePower(1);
		RemoveAsPointOfInterest();
		StartCoroutine(DelayDestroy());
		Exit();
	}
	
	private void FinishSpawning()
	{
		StateFinished(BombState.Spawning);
	}
	
	private IEnumerator DelayDestroy()
	{
		// Destruction waits for a fixed update, and the bomb is removed from the points of
		// interest again just before it goes.
		yield return new WaitForFixedUpdate();
		RemoveAsPointOfInterest();
		Destroy(gameObject);	
	}
	
	private void AddAsPointOfInterest()
	{
		// Guarded so the bomb is never added twice and nothing is added when no level is loaded.
		if(SingletonBase<LevelManager>.Instance.CurrentLevel != null && SingletonBase<LevelManager>.Instance.CurrentLevel.PointsOfInterest.Contains(gameObject) == false)
		{
			SingletonBase<LevelManager>.Instance.CurrentLevel.PointsOfInterest.Add(gameObject);
		}
	}
}
