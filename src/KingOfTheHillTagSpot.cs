/*
 * Acts as the tag target inside a capture zone: a player touching it in local play pushes others
 * out of the zone, becomes its leader and tints the spot and zone in that player's or team's
 * colour. A timer restarts whenever a different player takes the spot, and if it runs out the
 * achievement is set.
 */
using UnityEngine;

/// <summary>
/// Represents the spot that a player "tags" in the middle of the king of the hill
/// </summary>
public class KingOfTheHillTagSpot : MonoBehaviour {
    
    private IndependentTimer _HoldingZoneTimer;

	void Start()
	{
        SetColor(new Color(0.26666668f, 0.26666668f, 0.26666668f, 0.6f));
       
        _HoldingZoneTimer = gameObject.AddComponent<IndependentTimer>();
        _HoldingZoneTimer.TimerFinished += HoldingZoneTimer_TimerFinished;
	}

    void HoldingZoneTimer_TimerFinished()
    {
		Debug.Log("Holding zone timer finished");
        AchievementsController.SetAchievement(AchievementName.MasterOfTheirDomain);
    }

	void Update()
	{
	}

    void OnEnable()
    {
        SingletonBase<WorldManager>.Instance.AddResetObject(this.gameObject);
    }

    void SceneReset()
    {
        SetColor(new Color(0.26666668f, 0.26666668f, 0.26666668f, 0.6f));
    }

    private void SetColor(Color inColor)
    {
        renderer.material.color = inColor;
        inColor.a = 0.3f;
        // Color is a struct, so lowering alpha here affects only the parent's _Color2, which is
        // drawn at alpha 0.3 while the spot keeps the given alpha.
        transform.parent.renderer.material.SetColor("_Color2", inColor);
    }

    void OnCollisionEnter(Collision collision)
    {
		if (collision.gameObject.IsPlayerByTag() && SingletonBase<PlayerOptions>.Instance.IsInLocalPlay)
        {
            KingOfTheHillCaptureZone captureZone = transform.parent.gameObject.GetComponent<KingOfTheHillCaptureZone>();
            
            GameObject objectPlayer = collision.transform.root.gameObject;
            Player player = objectPlayer.GetComponent<Player>();

            // If the player isn't the current leader, start the timer
            if(player != captureZone.CurrentLeader)
            {
                _HoldingZoneTimer.StartTimer(45);
            }

            // PushPlayers must run before SetCurrentLeader: it returns early when the tagger
            // already leads, so swapping the calls would make every tag look like the leader's and
            // skip the push and score.
            captureZone.PushPlayers(objectPlayer);
            captureZone.SetCurrentLeader(objectPlayer);

            // set Color
            Color inColor = Color.white;
            if (PlayerSettingsContainer.IsInTeamMode)
            {
                TeamColor team = PlayerSettingsContainer.GetPlayerSettings(player.PlayerNumber - 1)._Team;
                inColor = PlayerColorContainer.GetPrimaryTeamColor(team);
            }
            else
            {
                PlayerSettings settings = PlayerSettingsContainer.GetPlayerSettings(player.PlayerNumber - 1);
                inColor = settings._Color.altColor;
            }

			SetColor(inColor);
        } 
    }

    public void Reset()
    {
        Debug.Log("Reset Timer");
        _HoldingZoneTimer.StopTimer();
    }
}
