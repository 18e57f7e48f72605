/*
 * Prepares a challenge level before play. Enter resets the challenge game, sets the camera size
 * and starts loading the chosen level. When loading finishes, the playlist is chosen, the level is
 * registered and SetupChallengeLevel starts the fade-in, ghosts, player spawn and moving pieces.
 * The fade-in callback starts the countdown, and the end of the countdown switches to
 * ChallengePlayScreen.
 */
using UnityEngine;

public class ChallengePreGameState : BaseScreen
{
	[SerializeField]
	private GameObject _CountdownParent;
	[SerializeField]
	private ChallengeLevelSelect _LevelSelect;
	[SerializeField]
	private ChallengeCountdown _CountdownController;
	[SerializeField]
	private GhostPlayerManager _GhostPlayerManager;

	public override void Enter()
	{
		TargetFrameRateController.SetToPlatformVSync();
		
		base.Enter();
		_CountdownParent.SetActive(true);
	
		SingletonBase<GameResetter>.Instance.ResetChallengeGame();
		_LevelSelect.AllowResetOfScreen = true;

		// Reset and setup ghost player manager, if ghosting is allowed.
		_GhostPlayerManager.Init();
		if(GameOptions.AllowGhosts)
		{
			_GhostPlayerManager.RemoveGhosts();
		}
		
		SetCameraSize(12f);
		
		StartCoroutine(StartLevelLoad());
		StartCoroutine(ClearCameraZones());	
	}

	void ChangeMusicPlaylist()
	{
		MusicPlaylistType playListType = MusicPlaylistType.Obstacles;
		// Obstacles is also the fallback playlist for any challenge type other than Target.
		switch(ChallengeLevelManager.CurrentChallengeType)
		{
		case ChallengeModeType.Obstacle:
			playListType = MusicPlaylistType.Obstacles;
			break;
		case ChallengeModeType.Target:
			playListType = MusicPlaylistType.Targets;
			break;
		}
		SingletonBase<MusicPlayer>.Instance.StartPlaylist( playListType );
	}
	
	System.Collections.IEnumerator StartLevelLoad()
	{
		//Wait for the current loaded level to destroy.
		ChallengeLevelManager.DestroyCurrentLevel();		
		yield return new WaitForEndOfFrame();
		
		// Load next level
		ChallengeLevelStoredData currentLevelInfo = ChallengeLevelManager.CurrentLevelInformation;
		// worldCategory is passed minus one, so a stored category of 1 becomes 0;
		// LevelFinishedLoading runs when the load completes.
		SingletonBase<LevelLoader>.Instance.LoadLevel(new Tuple<string, int>(currentLevelInfo.systemName, 
			currentLevelInfo.worldCategory - 1),
			LevelFinishedLoading);
	}
	
	void LevelFinishedLoading(Level levelLoaded)
	{
		ChangeMusicPlaylist();
	
		// The loaded level is cast to ChallengeLevel, so it must be one.
		ChallengeLevelManager.SetCurrentLevel((ChallengeLevel)levelLoaded);
		SingletonBase<LevelManager>.Instance.SetActiveChallengeLevel(levelLoaded);
	
		StartCoroutine(SetupChallengeLevel());
	}
	
	System.Collections.IEnumerator SetupChallengeLevel()
	{
		_CountdownController.Reset();
		
		SingletonBase<TransitionEffectScreen>.Instance.FadeIn( FadeInComplete );
		// Ghost replay, spawn point and player setup run 0.15s after the fade-in is started. The
		// countdown starts only from the fade's callback, not from this coroutine.
		yield return new WaitForSeconds(0.15f);
		
		if(GameOptions.AllowGhosts)
		{
			Debug.Log("*ChallengePreGameState* - checking ghosts");
			_GhostPlayerManager.ReplayReset();
			_GhostPlayerManager.LoadReplay();
		}

		// The spawn position is set before SpawnDefaultPlayer so that the player appears at the
		// level's StartPoint.
		SetupSpawnPosition();
		
		PlayerSettingsContainer.ResetCostumesIfNotInDemo();
		PlayerManager.SpawnDefaultPlayer();
		
		StartCoroutine( CRDelayedSnapToDestination() );
		
		ActivatePieces();
	}

	static System.Collections.IEnumerator CRDelayedSnapToDestination()
	{
		yield return new WaitForEndOfFrame(); // MUST WAIT A FRAME AFTER THE PLAYER IS CREATED
		SingletonBase<CameraController>.Instance.SnapToDestination();
	}
	
	void ActivatePieces()
	{
		// Passing true includes components under inactive objects, so those pieces are enabled as
		// well.
		MovingPiece[] pieces = ChallengeLevelManager.CurrentLevel.GetComponentsInChildren<MovingPiece>(true);
		foreach(MovingPiece piece in pieces)
		{
			piece.enabled = true;
		}
	}
	
	void SetupSpawnPosition()
	{
		GameObject spawnObject = ChallengeLevelManager.CurrentLevel.StartPoint.gameObject;
		if(spawnObject != null)
		{
			PlayerManager.SetSpawnPosition(spawnObject);
		}
	}
	
	void FadeInComplete()
	{
		StartCountdown();
	}
	
	System.Collections.IEnumerator ClearCameraZones()
	{
		yield return new WaitForEndOfFrame();
		// Camera zones are cleared at the end of the frame rather than during Enter itself.
		SingletonBase<CameraController>.Instance.ClearAllCameraZones();
	}

	void StartCountdown()
	{
		_CountdownController.StartCountdown( CountdownFinished );
	}

	void SetCameraSize(float cameraSize)
	{
		Camera.main.orthographicSize = cameraSize;
	}
	
	void CountdownFinished()
	{
		StartGame();
	}
	
	void StartGame()
	{
		stateManager.ChangeState<ChallengePlayScreen>();
	}
}
