/*
 * Shared base for the bomb's states. Each state receives the power meter from its bomb and finds
 * the child model and rigidbody when initialized. On Enter it spawns copies of its configured
 * particle systems as children, and it destroys them two seconds after Exit. Subclasses report
 * completion through StateFinished, which raises the callback registered by the owning bomb so it
 * can choose the next state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class BombBaseState : BaseState 
{
	[SerializeField]
		private ParticleSystem[] _StateParticles;
		
	protected Rigidbody _RigidBody;
	protected BombPowerMeter _PowerMeter;
	
	private System.Action<BombState> StateFinishedEvent;
	private GameObject _BombModel;
	private List<ParticleSystem> _SpawnedParticles = new List<ParticleSystem>();
	
	public virtual void Initialize(BombPowerMeter powerMeter)
	{
		_PowerMeter = powerMeter;	
	}
	
	public override void InitializeState()
	{
		_BombModel = GetComponentInChildren<BombModelController>().gameObject;
		_RigidBody = GetComponent<Rigidbody>();

		base.InitializeState();
	}

	public void RegisterToFinishedEvent(System.Action<BombState> stateFinished)
	{
		StateFinishedEvent += stateFinished;
	}
	
	public override void Enter()
	{
		SpawnParticles();	
		base.Enter();
	}

	/// <summary>
	/// Each copy is parented to the bomb and zeroed locally, so it follows the bomb as it moves.
	/// </summary>
	private void SpawnParticles()
	{
		if(_StateParticles == null || _StateParticles.Length == 0)
			return;
			
		foreach(ParticleSystem system in _StateParticles)
		{
			ParticleSystem newSystem = Instantiate(system) as ParticleSystem;
			newSystem.transform.parent = transform;
			newSystem.transform.localPosition = Vector3.zero;
			_SpawnedParticles.Add(newSystem);
		}
	}
	
	public override void Exit()
	{
		StartCoroutine(DestroyParticles());
		base.Exit();
	}

	/// <summary>
	/// The 2 s delay lets already emitted particles play out before their objects are removed.
	/// </summary>
	private IEnumerator DestroyParticles()
	{
		yield return new WaitForSeconds(2.0f);
		for(int i = _SpawnedParticles.Count - 1; i >= 0; i--)		
		{
			Destroy(_SpawnedParticles[i].gameObject);
		}
	}
	
	protected virtual void StateFinished(BombState state)
	{
		if(StateFinishedEvent != null)
		{
			StateFinishedEvent(state);
		}
	}
	
	public virtual void TouchEnded(){}
	
	protected void RemoveAsPointOfInterest()
	{
		SingletonBase<LevelManager>.Instance.CurrentLevel.PointsOfInterest.Remove(gameObject);
	}

	protected void SetBombObjectState(bool isActive)
	{
		if(_BombModel != null)
		{
			_BombModel.SetActive(isActive);
		}
	}
	
	/// <summary>
	/// Scales the model from zero up to its current scale, starting after half the given time.
	/// Example: time 0.5 gives a 0.25 s delay and then a 0.5 s bounce.
	/// </summary>
	protected void ScaleBombUp(float time)
	{
		_BombModel.SetActive(true);
		iTween.ScaleFrom(_BombModel, iTween.Hash("scale", Vector3.zero, "delay", time / 2.0f, "time", time, "easetype", iTween.EaseType.easeOutBounce));
	}
}
