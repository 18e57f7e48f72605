/*
 * Scores a king-of-the-hill zone whose leader is set from outside, by the child tag spot, which
 * calls PushPlayers and then SetCurrentLeader. The tick countdown advances only when something
 * calls UpdateCaptureZone. Each tick pays pointsAwardedPerTick to the leader, or to each teammate
 * in team mode, unless IsFinished is set. PushPlayers knocks every other player in the zone
 * outward when a new player tags it.
 */
using UnityEngine;
using System.Collections.Generic;



public class KingOfTheHillCaptureZone : MonoBehaviour 
{
    public float tickTime;
	public int pointsAwardedPerTick;

    private Player _currentLeader = null;
    private float _tickTimeLeft = 0f;

    private bool isFinished;

    public float PushAmt = 100f;

    public bool IsFinished
    {
        get
        {
            return isFinished;
        }
        set
        {
            isFinished = value;
        }
    }

    public Player CurrentLeader
    {
        get
        {
            return _currentLeader;
        }
    }

	void Start () 
	{
        _tickTimeLeft = tickTime;
	}

    void OnEnable()
    {
        SingletonBase<WorldManager>.Instance.AddResetObject(this.gameObject);
    }

    void SceneReset()
    {
        _currentLeader = null;
    }
    
	public void UpdateCaptureZone () 
	{
		if(_tickTimeLeft > 0)
		{
			_tickTimeLeft -= Time.deltaTime;	
			
			if(_tickTimeLeft <= 0)
			{
				Tick();
				// Starts the next interval from the full tickTime; with a tickTime of zero or
				// less, no tick ever fires.
				_tickTimeLeft = tickTime;
			}
		}	
	}
	
	void Tick()
	{
		if(_currentLeader != null && !isFinished)
		{
			if(PlayerSettingsContainer.IsInTeamMode)
			{
				foreach(Player teammate in PlayerSettingsContainer.GetTeamMates(_currentLeader))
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

    public void PushPlayers(GameObject skipPlayer)
    {
        Player tagger = skipPlayer.GetComponent<Player>();

        // A tag by the current leader changes nothing: it gives no score, effects or push.
        if (tagger == _currentLeader)
            return;

        List<GameObject> movedList = new List<GameObject>();

        MatchTypeController.CurrentMatchType.IncrementSecondaryScoreVariable(tagger.PlayerNumber);

        SingletonBase<EffectController>.Instance.SpawnImpactParticles(transform.position);
        SingletonBase<SFXManager>.Instance.PlaySound("SFX_Zones_ChangeColour", 1);

        bool hitPlayer = false;

        // The radius is half the x scale, e.g. a zone scaled to 10 checks a radius of 5 around its
        // centre.
        Collider[] hitColliders = Physics.OverlapSphere(transform.position, transform.localScale.x * 0.5f);
        int i = 0;
        while (i < hitColliders.Length)
        {
            Player hitPlayerReference = hitColliders[i].transform.root.gameObject.GetComponent<Player>();

            if(hitPlayerReference == null)
            {
                i++;
                continue;
            }

            GameObject hitObject = hitColliders[i].transform.root.gameObject;
            // A player made of several colliders appears once per collider; movedList makes sure
            // each root object is pushed only once, and the tagger is never pushed.
            if (hitObject != skipPlayer && movedList.Contains(hitObject) == false)
            {
                movedList.Add(hitObject);

                Vector3 dir = Vector3.Normalize(hitObject.GetComponent<Player>().GetPlayerPosition() - transform.position) * PushAmt;

				// Velocity is zeroed first, so the push of PushAmt along the line from the zone
				// centre to the player replaces the player's own motion rather than adding to it.
				hitPlayerReference.SetAllRigidbodyLinearVelocities(Vector3.zero);
				hitPlayerReference.AddForceToAllRigidbodies(dir);
                hitPlayer = true;

                // special Case for AI players
                AIPlayer AI = hitPlayerReference.GetComponent<AIPlayer>();
                if (AI != null && AI.enabled)
                    AI.ChangeBehaviorBasedOnType(AIBehaviorType.wander);
            }
            i++;
        }

        if (hitPlayer)
        {
            SingletonBase<SFXManager>.Instance.PlayZonesBumper();
        }

        // change back AI that can cause abilities
        AIPlayer aifix = skipPlayer.GetComponent<AIPlayer>();
        if (aifix != null && aifix.enabled)
            aifix.ChangeBehaviorBasedOnType(AIBehaviorType.attack);

    }

	public void SetCurrentLeader (GameObject player)
	{
		_currentLeader = player.GetComponent<Player>();
	}

    public void Reset()
    {
        KingOfTheHillTagSpot spot = GetComponentInChildren<KingOfTheHillTagSpot>();
        spot.Reset();
    }  
}
