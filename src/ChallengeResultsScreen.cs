/*
 * Shows the result of a finished challenge run. Enter hides the visuals, waits 0.3s and scales in
 * the overlay. It then fills in the run time, the difference to the best time, medals, level name
 * and medal thresholds, and records achievement stats. A new best time stores the ghost and level
 * score, and every run's time goes to the leaderboard. A continue press is accepted 0.5s after
 * setup and leads to ChallengePostScreenMenu; Exit resets the challenge game.
 */
using UnityEngine;

public class ChallengeResultsScreen : BaseScreen
{
	[SerializeField]
	private UILabel 				_MainTimeLabel;
	[SerializeField]
	private ChallengeBannerMedal 	_MedalEarned;
	[SerializeField]
	private UILabel					_LevelNameLabel;
	[SerializeField]
	private UILabel 				_TimeDifferenceLabel;
	[SerializeField]
	private UILabel 				_BestTimeLabel;
	[SerializeField]
	private ChallengeMedal			_BestMedal;
	[SerializeField]
	private LevelMedalTimes 		_LevelTimes;
	[SerializeField]
	private GhostPlayerManager 		_ghostPlayerManager;
	[SerializeField]
	private GameObject				_MainVisuals;
	[SerializeField]
	private GameObject				_Overlay;
	
	/// <summary>
	/// Gates CheckForContinue. It is false from Enter until DelayAllowContinueButtonPress sets it,
	/// and it is cleared after a press so that one press changes state once.
	/// </summary>
	private bool					_AllowContinueButtonPress;
	
	public override void Enter()
	{
		base.Enter();

		_AllowContinueButtonPress = false;
		StartCoroutine( StartResultScreen() );
	}
	
	System.Collections.IEnumerator StartResultScreen()
	{
		_MainVisuals.SetActive( false );
		
		_Overlay.SetActive( false );
		yield return new WaitForSeconds( 0.3f );
		// ShowOverlay returns its tween time, so the coroutine waits exactly as long as the 0.4s
		// scale-in.
		yield return new WaitForSeconds( ShowOverlay() );
		
		_MainVisuals.SetActive( true );
		SetupTimes();
		SetupLevelLabel();
		SetupLevelMedalTimes();
		HandleAchievements();
		StartCoroutine( DelayAllowContinueButtonPress() );
	}

	float ShowOverlay()
	{
		float bringInTime = 0.4f;
		_Overlay.SetActive( true );
		// ScaleFrom grows the overlay from zero scale to its own scale; ignoretimescale keeps it
		// animating even when Time.timeScale is zero.
		iTween.ScaleFrom( _Overlay, iTween.Hash(
			"scale", new Vector3(0,0,0),
			"time", bringInTime,
			"easetype", iTween.EaseType.linear,
			"ignoretimescale", true
			) );
		return bringInTime;
	}

	public override void Exit()
	{
		SingletonBase<GameResetter>.Instance.ResetChallengeGame();
		base.Exit();
	}

	void SetupTimes()
	{
		float currentScoreInSeconds = SingletonBase<ChallengeScoreController>.Instance.GetThisRunTotalSecondsInFloat();
		// A null best time is shown as a placeholder, gives a zero difference and counts as
		// beaten.
		float? highScoreInSeconds = SingletonBase<ChallengeScoreController>.Instance.GetCurrentLevelScore();
		string currentScoreText = StringFormatter.FormatGameTime(currentScoreInSeconds);
		
		_MainTimeLabel.text = currentScoreText;
		
		// All five calls use the best time read above, before CheckIfHighScore may store a new
		// one.
		CalculateTimeDifference(currentScoreInSeconds, highScoreInSeconds);
		CheckIfHighScore(currentScoreInSeconds, highScoreInSeconds, _ghostPlayerManager);
		SetupHighscoreMedal(highScoreInSeconds);
		ShowMedalBanner(currentScoreInSeconds);
		ShowHighscore(highScoreInSeconds);
	}

	static void HandleAchievements()
	{
		// Each medal total is set as its own stat, and StoreStats is called once after all four.
		MedalCount medalStats = SingletonBase<ChallengeScoreController>.Instance.CountMedals();
		Debug.Log("*ChallengeResultsScreen* Total medals:" + medalStats);
		
		AchievementsController.SetStat(StatName.BronzeMedals, medalStats.Bronze);
		AchievementsController.SetStat(StatName.SilverMedals, medalStats.Silver);
		AchievementsController.SetStat(StatName.GoldMedals, medalStats.Gold);		
		AchievementsController.SetStat(StatName.PlatinumMedals, medalStats.Platinum);
		AchievementsController.StoreStats();
	}

	void ShowHighscore( float? highScoreInSeconds )
	{
		string highScoreText;
		if (highScoreInSeconds.HasValue)
		{
			highScoreText = StringFormatter.FormatGameTime(highScoreInSeconds.Value);
		} else
		{
			// Placeholder used when no best time is stored.
			highScoreText = "--:--.---";
		}
		
		_BestTimeLabel.text = highScoreText;
	}

	void ShowMedalBanner(float currentTime)
	{
		MedalTimes medalTimes = ChallengeLevelManager.CurrentLevelInformation.medalTimes;
		_MedalEarned.SetMedalType( medalTimes.GetMedalType(currentTime) );
	}
	
	void SetupHighscoreMedal( float? highScore )
	{
		MedalTimes medalTimes = ChallengeLevelManager.CurrentLevelInformation.medalTimes;
		_BestMedal.SetMedalType( medalTimes.GetMedalType(highScore) );
	}
	
	void CalculateTimeDifference(float currentScoreInSeconds, float? highScoreInSeconds)
	{
		float timeDifference;
		if(highScoreInSeconds.HasValue)
		{
			// A positive value means slower than the best. For example, 65.2s against a best of
			// 60s gives 5.2, shown red with "+ ". A faster run gives a negative value, shown green
			// with "- ", and the label shows the absolute value.
			timeDifference = currentScoreInSeconds - highScoreInSeconds.Value;
		}
		else
		{
			// Without a best time the difference is zero, so the label has no prefix and is green.
			timeDifference = 0;
		}
		
		string timeDifferenceText = StringFormatter.FormatGameTime(Mathf.Abs(timeDifference));
		
		_TimeDifferenceLabel.text = GetOffsetPrefix(timeDifference) + timeDifferenceText;
		_TimeDifferenceLabel.color = GetTimeDifferenceTextColor( IsTimeDifferenceMore(timeDifference) );
	}
	
	Color GetTimeDifferenceTextColor(bool isTimeDifferenceMore)
	{
		return isTimeDifferenceMore ? Color.red : Color.green;
	}
	
	string GetOffsetPrefix(float timeDifference)
	{
		if(timeDifference > 0)
		{
			return "+ ";
		} else if(timeDifference < 0)
		{
			return "- ";
		}
		
		return string.Empty;
	}
	
	bool IsTimeDifferenceMore(float timeDifference)
	{
		return timeDifference > 0;
	}
	
	static void CheckIfHighScore( float currentScoreInSeconds, float? highScoreInSeconds, GhostPlayerManager ghostPlayerManager )
	{
		// A run counts as a new best when no best exists or when it is strictly faster; an equal
		// time does not.
		if(!highScoreInSeconds.HasValue || (highScoreInSeconds.HasValue && currentScoreInSeconds < highScoreInSeconds.Value))
		{
			SingletonBase< ChallengeScoreController >.Instance.StoreGhostRecord( ghostPlayerManager, currentScoreInSeconds );
			SingletonBase< ChallengeScoreController >.Instance.SetLevelScore( ChallengeLevelManager.CurrentLevelInformation.id, currentScoreInSeconds, true );	
		} 
		
		// The leaderboard receives the time whether or not it beat the best.
		Leaderboard.SaveScore( currentScoreInSeconds );		
	}

	void SetupLevelLabel()
	{
		if(_LevelNameLabel == null)
		{
			return;
		}
		
		_LevelNameLabel.text = ChallengeLevelManager.GetCurrentLevelNameKey();
	}
	
	void SetupLevelMedalTimes()
	{
		MedalTimes medalTimes = ChallengeLevelManager.CurrentLevelInformation.medalTimes;
		_LevelTimes.SetupTimes(medalTimes);
	}

	public override void UpdateState()
	{
		if(PlatformOverlayController.IsOverlayOn)
		{
			// Do not actually do anything in an overlay is active
			return;
		}

		CheckForContinue();
		base.UpdateState();
	}
	
	System.Collections.IEnumerator DelayAllowContinueButtonPress()
	{
		yield return new WaitForSeconds(0.5f);
		_AllowContinueButtonPress = true;
	}
	
	void CheckForContinue()
	{
		if(!_AllowContinueButtonPress || PlatformOverlayController.IsOverlayOn)
		{
			return;
		}
	
		if(PlayerControlManager.CheckButtonPress(control => control.CheckContinueButton(), false))
		{
			stateManager.ChangeState<ChallengePostScreenMenu>();
			_AllowContinueButtonPress = false;
		}
	}
}
