/*
 * Turns mouse input into bombs. A press that sphere-casts onto a background-tagged collider while
 * the power meter has charge creates a bomb at that point. While that bomb stays in its spawn
 * state, it is steered toward the cursor each frame and told when the button is released. Input is
 * read only between StartMatch and EndMatch. StartMatch turns it on, takes the level's static
 * camera and refills the meter; EndMatch waits for every bomb to be destroyed before turning it
 * off. When no bomb is spawning, the meter recharges over time, and the bomb's spawn-finished
 * event is raised again through BombSpawned.
 */
using UnityEngine;
using System.Collections;

public class BombAttackPlayer : MonoBehaviour 
{
	[SerializeField]
		private BombObject _Bomb;
	[SerializeField]
		private float _SphereRadius = 1.0f;
	[SerializeField]
		private LayerMask _SpawnDampeningMask;
		
	private BombPowerMeter _PowerMeter;
	private BombObject _CurrentBomb;
	private IHeartDropControl _PlayerControl;
	private Camera _CurrentCamera;
	private bool _IsActive = false;
	private string _BackgroundTag = "HeartDropBackground";
	public System.Action BombSpawned;
	
	private void Awake()
	{
		_PowerMeter = GetComponent<BombPowerMeter>();
		SetPlayerControl();
	}
	
	public void SetPlayerControl()
	{
		_PlayerControl = new MouseHeartDropControl();
	}
	
	public void StartMatch()
	{
		SetPlayerState(true);
		SetupCamera();
		ResetPowerController();
	}

	public void Reset()
	{
		StartCoroutine(DestroyAllBombs());
	}
	
	/// <summary>
	/// Waits 0.3 s, then destroys every BombObject in the scene, removing each from the level's
	/// points of interest first, and finally clears the tracked bomb.
	/// </summary>
	private IEnumerator DestroyAllBombs()
	{
		yield return new WaitForSeconds(0.3f);
		BombObject[] bombs = FindObjectsOfType<BombObject>();
		for(int i = bombs.Length - 1; i >= 0; i--)
		{
			if(bombs[i] != null)
			{
				SingletonBase<LevelManager>.Instance.CurrentLevel.PointsOfInterest.Remove(bombs[i].gameObject);
				Destroy(bombs[i].gameObject);
			}
		}
		
		if(_CurrentBomb != null)
		{
			Destroy(_CurrentBomb.gameObject);
		}
		_CurrentBomb = null;
	}
	
	private void ResetPowerController()
	{
		_PowerMeter.Reset();
	}
	
	private void SetupCamera()
	{
		_CurrentCamera = SingletonBase<LevelManager>.Instance.CurrentLevel.StaticCamera;
	}
	
	public void EndMatch()
	{
		StartCoroutine(WaitForDestroyAndEndMatch());
	}
	
	/// <summary>
	/// Yields on the destroy coroutine, so input is switched off only after the 0.3 s delay and the
	/// cleanup have run.
	/// </summary>
	private IEnumerator WaitForDestroyAndEndMatch()
	{
		yield return StartCoroutine(DestroyAllBombs());
		
		SetPlayerState(false);
		_CurrentCamera = null;
	}

	private void Update()
	{
		if(_IsActive == false)
			return;
		
		CheckForPlayerInput();
	}
	
	/// <summary>
	/// A new press is checked first, so a bomb created this frame can already be steered this
	/// frame. The meter only recharges while no bomb is in its spawn state.
	/// </summary>
	private void CheckForPlayerInput()
	{
		if(_PlayerControl == null)
			return;

		CheckForInitialTouch();
		if(CurrentSpawningState<BombSpawnState>())
		{
			SpawningLogic();	
			CheckForTouchUp();		
		}
		else
		{
			_PowerMeter.RestorePowerOverTime();
		}
	}
	
	
	/// <summary>
	/// Casts from the bomb toward the cursor point, at the bomb's own depth, against the dampening
	/// mask. The hit distance lets UpdatePosition slow the bomb near obstacles. The cursor point is
	/// Vector3.zero when no background-tagged collider was found.
	/// </summary>
	private void SpawningLogic()
	{
		Vector3 hitPoint = GetHitPosition();
		float distance = 0.0f;
		bool hitEnvironment = false;
		
		Vector3 target = new Vector3(hitPoint.x, hitPoint.y, _CurrentBomb.transform.position.z);
		
		Vector3 direction = target - _CurrentBomb.transform.position;
		RaycastHit hit;
		if(Physics.Raycast(_CurrentBomb.transform.position, direction, out hit, 1000.0f, _SpawnDampeningMask))
		{
			distance = hit.distance;
			hitEnvironment = true;		
		}
		
		if(_CurrentBomb != null)
		{
			_CurrentBomb.UpdatePosition(hitPoint, hitEnvironment, distance);
		}
	}
	
	private void CheckForTouchUp()
	{
		if(_PlayerControl.GetTouchUp() && _CurrentBomb != null)
		{
			_CurrentBomb.TouchUpEvent();
		}
	}
	
	private void EndSpawn()
	{
		if(_CurrentBomb == null)
		{	
			return;
		}
			
		_CurrentBomb.EndSpawnEvent();			
		_CurrentBomb = null;
	}
	
	private void CheckForInitialTouch()
	{
		Vector3 hitPosition;
			
		// Evaluation short-circuits: the backdrop cast runs only on a press frame, and the power
		// check comes last.
		if(_PlayerControl.GetTouchDown() && TryHitBackdrop(out hitPosition) && _PowerMeter.HasPower)
		{
			SpawnNewObject(hitPosition);	
		}
	}
	
	private void StopSpawning()
	{
		_CurrentBomb = null;
	}
	
	private void SpawnNewObject(Vector3 targetPosition)
	{
		if(_Bomb == null)
		{
			Debug.LogError("No Heart Object attached to this gameobject", gameObject);
			return;
		}
		
		// Z is forced to 0 so the bomb sits in the play plane whatever the depth of the backdrop
		// hit.
		Vector3 newPosition = new Vector3(targetPosition.x, targetPosition.y, 0.0f);
		_CurrentBomb = Instantiate(_Bomb, newPosition, Quaternion.identity) as BombObject;
		_CurrentBomb.Initialize(_PowerMeter);
		// Subscribed once per new bomb, so each bomb's spawn completion reaches BombSpawned.
		_CurrentBomb.BombSpawned += BombHasSpawned;
	}
	
	private void BombHasSpawned()
	{
		if(BombSpawned != null)
		{
			BombSpawned();
		}
	}
	
	private bool TryHitBackdrop(out Vector3 hitPosition)
	{
		Vector3 touchPosition = _PlayerControl.GetTouchPosition();
		if(_CurrentCamera == null)
		{
			hitPosition = Vector3.zero;
			return false;
		}
		
		Ray ray = _CurrentCamera.ScreenPointToRay(touchPosition);
		RaycastHit hit;
		// SphereCast reports only the first hit. If that collider is not background-tagged, the
		// press is ignored even when background lies behind it.
		if(Physics.SphereCast(ray, _SphereRadius, out hit, 1000.0f, GetLayerMask()))
		{
			if(hit.collider.CompareTag(_BackgroundTag))
			{
				hitPosition = hit.point;
				return true;
			}
		}
		hitPosition = Vector3.zero;
		return false;
	}
	
	private Vector3 GetHitPosition()
	{
		Vector3 touchPosition = _PlayerControl.GetTouchPosition();
		Ray ray = _CurrentCamera.ScreenPointToRay(touchPosition);
		// Unlike TryHitBackdrop, this scans every hit and returns the first background-tagged one
		// in array order.
		RaycastHit[] hits = Physics.SphereCastAll(ray, _SphereRadius, 1000.0f, GetLayerMask());
		foreach(RaycastHit hit in hits)
		{
			if(hit.collider.CompareTag(_BackgroundTag))
			{
				return hit.point;
			}
		}
		// Zero acts as the "nothing hit" value; BombObject then reuses its previous direction.
		return Vector3.zero;
	}

	public void SetPlayerState(bool state)
	{
		_IsActive = state;
	}

	private bool CurrentSpawningState<T>() where T:BombBaseState
	{
		if(_CurrentBomb == null)	
			return false;
	 	
		return _CurrentBomb.IsInCurrentState<T>();
	}
	
	private LayerMask GetLayerMask()
	{
		// Every layer except AINodeLayer.
		return RemoveFromMask(~0, "AINodeLayer");
	}
	
	private LayerMask RemoveFromMask(LayerMask original, string layerName)
	{
		int layer = LayerMask.NameToLayer(layerName);
		if(layer < 0)
			return original;
		
		// Example: with original ~0 every bit is set, so ~original is 0. OR-ing in 1 << layer sets
		// only that bit, and the final negation gives all bits except that layer. An unknown layer
		// name makes NameToLayer return -1, so the mask is returned unchanged.
		LayerMask alwaysInMask= ~original;
		return ~(alwaysInMask | (1 << layer));
	}
}
