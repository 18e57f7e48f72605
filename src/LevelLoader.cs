/*
 * Drives a level load that has two independent halves: the level scene, loaded additively, and the
 * background, loaded by the BackgroundManager. LoadLevel clears both flags and starts both halves.
 * Level.Awake calls LevelFinishedLoading and BackgroundFinishedLoading marks the background half;
 * whichever arrives second runs AllLoadingFinished. That final step resets the flags, calls the
 * completion action, registers the level with the challenge or regular manager, and points the
 * background camera at the level's playable area.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Loads a level and handles both the async processing as well as the current scene state.
/// This state allows the state machine to "change state", and allows the managers to properly clean everything up.
/// </summary>
public class LevelLoader : SingletonBase<LevelLoader>
{
	// ===========================================================
	// Public Properties
	// ===========================================================

	[SerializeField]
	private ScreenManager _ScreenManager;

	[SerializeField]
	private Material _GridMaterial;
	// ===========================================================
	// Private Properties
	// ===========================================================

	private bool _LevelLoaded;
	private bool _BackgroundLoaded;
	private Level _CurrentLevel;
	private Action<Level> _OnCompleteAction;

	// ===========================================================
	// Actionable Functions
	// ===========================================================
	public void StartNextLevel(GameTimer gameTimer)
	{
		//if Random LevelSelection then do that...
		if (RandomLevelSelector.IsUsingRandomLevelSelection)
		{
			// Random mode skips the pre-game screen. It hides the timer, removes the current level
			// and loads the next one directly.
			gameTimer.Hide(true);

			LevelMetaInformation nextLevel = RandomLevelSelector.GetNextRandomLevel();
			SingletonBase<LevelManager>.Instance.HideCurrentLevel();
			LoadLevel(nextLevel);
		}
		else //regualr path
		{
			_ScreenManager.ChangeState<PreGameState>();
			return;
		}
	}

	public void LoadLevel(LevelMetaInformation level, Action<Level> onCompleteAction = null)
	{
		// Converts the one-based WorldCategory for the background loader, so category 1 becomes 0.
		LoadLevel(new Tuple<string, int>(level.SceneName, level.WorldCategory - 1), onCompleteAction);
	}

	public void LoadLevel(Tuple<string, int> levelInfo, Action<Level> onCompleteAction = null)
	{
		Debug.Log("setting home menu to disabled");
		// The home menu stays disabled during the load and is turned back on in
		// LevelFinishedLoading.
		UnityEngine.WiiUCore.homeMenuEnabled = false;

		MusicPlayer.ReduceVolumeCompletely();

		_LevelLoaded = false;
		_BackgroundLoaded = false;
		// A later LoadLevel before completion replaces this action.
		_OnCompleteAction = onCompleteAction;

		StartCoroutine(LoadTargetLevel(levelInfo.Item1));
		SingletonBase<BackgroundManager>.Instance.LoadBackground(levelInfo.Item2, null);
	}

	private IEnumerator LoadTargetLevel(string sceneName)
	{
		SingletonBase<BackgroundManager>.Instance.TurnOffCurrentBackground();

		// The background is turned off first, and the scene load starts only at the end of the
		// frame.
		yield return new WaitForEndOfFrame();
		// The async operation is not kept. Completion is detected through Level.Awake instead.
		Application.LoadLevelAdditiveAsync(sceneName);
	}

	public void LevelFinishedLoading(Level levelLoaded)
	{
		_LevelLoaded = true;
		_CurrentLevel = levelLoaded;

		SetGridSize(levelLoaded.GridSize);
		Debug.Log("setting home menu to enabled");
		UnityEngine.WiiUCore.homeMenuEnabled = true;

		MusicPlayer.ResetVolumes();

		if (_BackgroundLoaded)
		{
			AllLoadingFinished();
		}
    }

	private void SetGridSize(int gridSize)
	{
		if (_GridMaterial != null)
		{
			// Both shader values scale linearly with grid size: size 2 gives an offset of 0.34 and
			// a texture scale of 6.
			_GridMaterial.SetFloat("_GridOffsetY", 0.17f * gridSize);
			_GridMaterial.SetFloat("_TextureScale", 3 * gridSize);
		}
	}

	public void BackgroundFinishedLoading()
	{
		_BackgroundLoaded = true;
		if (_LevelLoaded)
		{
			AllLoadingFinished();
		}
	}

	private void AllLoadingFinished()
	{
		// Runs a full collection and waits for finalizers before handing the level over.
		ForceGarbageCollection();

		// Reset here so the next load needs both halves again.
		_LevelLoaded = false;
		_BackgroundLoaded = false;


		if (_OnCompleteAction != null)
		{
			_OnCompleteAction(_CurrentLevel);
		}

		if (SingletonBase<PlayerOptions>.Instance.IsInChallengeMode)
		{
			// In challenge mode the level must be a ChallengeLevel or this cast throws. No screen
			// change happens on this path.
			ChallengeLevelManager.CurrentLevel = (ChallengeLevel)_CurrentLevel;
		}
		else
		{
			SingletonBase<LevelManager>.Instance.SetCurrentLevel(_CurrentLevel);
			_ScreenManager.ChangeState<PreGameState>();
		}
		
		
        // Runs in both modes, after the level is registered.
        SingletonBase<BackgroundManager>.Instance.InitializeBackgroundCamera(_CurrentLevel.playableArea);
	}

    private void ForceGarbageCollection()
    {
        System.GC.Collect();
        System.GC.WaitForPendingFinalizers();
    }
}
