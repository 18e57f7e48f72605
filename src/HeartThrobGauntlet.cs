/*
 * Runs a capturable score zone: a player touching it in local play becomes the leader, the zone is
 * parked far off-map, and only that player's heart is shown. A repeating countdown in Update then
 * pays pointsAwardedPerTick to the leader, or to each teammate in team mode, until Finished is
 * set. A sparkle effect follows the leader's heart, and SceneReset restores the position, leader
 * and flags that capture changed.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Script that handles the Heart Throb Gauntlet logic and acts as a Score Zone
/// </summary>
public class HeartThrobGauntlet : MonoBehaviour
{
	public float tickTime;
	public int pointsAwardedPerTick;
	public GameObject gauntletSparkles;
	
	private Player _currentLeader = null;
	
	/// <summary>
	/// Counts down by Time.deltaTime and starts at tickTime in Start; if tickTime is zero or less
	/// it never goes positive, so no tick ever fires.
	/// </summary>
	private float _tickTimeLeft = 0;

	private Vector3 originalPosition;

    private bool captured = false;
    private bool finished = false;

    public bool Finished
    {
        get { return finished; }
        set { finished = value; }
    }

    public bool IsOnlyCapture { get; private set; }

    public bool Captured
    {
        get { return captured; }
        set { captured = value; }
    }

	void Start()
	{
		// reset time
		_tickTimeLeft = tickTime;
		originalPosition = transform.position;
		SingletonBase<WorldManager>.Instance.AddResetObject(this.gameObject);
	}

	public Player GetLeader()
	{
		return _currentLeader;
	}

	public void AddAsPointOfInterest()
	{
		if (SingletonBase<LevelManager>.Instance.CurrentLevel != null && !SingletonBase<LevelManager>.Instance.CurrentLevel.PointsOfInterest.Contains(gameObject))
			SingletonBase<LevelManager>.Instance.CurrentLevel.PointsOfInterest.Add(this.gameObject);
	}

    void OnEnable()
    {
		SingletonBase<WorldManager>.Instance.AddResetObject(this.gameObject);                               
		StartCoroutine("DelayGauntletNodeAdd");
    }

    IEnumerator DelayGauntletNodeAdd()
    {
        yield return new WaitForEndOfFrame();

        // need to set Gauntlet as pathfinding node
        if(SingletonBase<LevelManager>.Instance.CurrentLevel != null && SingletonBase<LevelManager>.Instance.CurrentLevel.AINodeParent != null)
        {
            PathFinder pathfinder = SingletonBase<LevelManager>.Instance.CurrentLevel.AINodeParent.GetComponent<PathFinder>();
            pathfinder.AddSceneAINode(this.gameObject);
        }
    }

    void SceneReset()
    {
        Finished = false;
		transform.position = originalPosition;
		captured = false;
		_currentLeader = null;
    }

	void Update()
	{
		if(_tickTimeLeft > 0)
		{
			_tickTimeLeft -= Time.deltaTime;	
			
			if(_tickTimeLeft <= 0)
			{
				Tick();
				// Restarts from the full tickTime and drops the overshoot below zero. E.g. with
				// tickTime 1 at about 0.016 s per frame, it pays once roughly every 63 frames.
				_tickTimeLeft = tickTime;
			}
		}

		if (_currentLeader != null)
		{
			gauntletSparkles.transform.position	= _currentLeader.GetHeartShineLocation();
		}
		else
		{
			gauntletSparkles.transform.position = transform.position + new Vector3(0, 0, 1);
		}

	}
	
	private void Tick()
	{
		if(_currentLeader != null && !Finished)
		{
			if (PlayerSettingsContainer.IsInTeamMode)
			{
				foreach (Player teammate in PlayerSettingsContainer.GetTeamMates(_currentLeader))
				{
					teammate.Score += pointsAwardedPerTick;
				}
			}
			else
			{
				_currentLeader.Score += pointsAwardedPerTick;
			}
		}
	}

	public void SetLeader(Player newLeader)
	{
        // newLeader must be non-null because it is used here first; each call adds one to the new
        // leader's secondary score, even if that player already led.
        MatchTypeController.CurrentMatchType.IncrementSecondaryScoreVariable(newLeader.PlayerNumber);

		// Cleared here and set back to true by OnTriggerEnter right after, so it stays true only
		// for a leader set by touching the zone.
		IsOnlyCapture = false;
		
		Debug.Log("Setting leader to " + newLeader);
		
		if(_currentLeader != null)
		{
			// The old leader's propulsion is restored before the new leader's is reduced, so the
			// slow-down moves with leadership.
			_currentLeader.RestorePropulsionVelocity();
		}
		
		_currentLeader = newLeader;

		PlayerManager.DisableAllHearts();
		PlayerManager.EnablePlayerHeart(newLeader);
		
		newLeader.ReducePropulsionVelocity();
	}

    void OnTriggerEnter(Collider collider)
    {
		if (collider.gameObject.IsPlayerByTag() && SingletonBase<PlayerOptions>.Instance.IsInLocalPlay)
        {
            SetLeader(collider.gameObject.transform.root.GetComponent<Player>());

            IsOnlyCapture = true;
			SingletonBase<LevelManager>.Instance.CurrentLevel.PointsOfInterest.Remove(gameObject);

			captured = true;
			// Moving the object away instead of deactivating it keeps Update running, so ticks
			// keep paying the leader.
			transform.position = new Vector3(-9999, -9999, -9999);
        }
    }
}
