using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The scenery behind the levels and the title, one background per world (index 0 also at the
/// title). A loaded background is reported a frame later to the callback, else to LevelLoader.
/// </summary>
public class BackgroundManager : SingletonBase<BackgroundManager>
{
	[SerializeField]
	private BackgroundInfo[] _Backgrounds = new BackgroundInfo[0];

	private int _CurrentBackgroundIndex = -1;

	/// <summary>
	/// Null while no background is shown.
	/// </summary>
	public BackgroundInfo CurrentBackgroundInfo
	{
		get
		{
			if (_CurrentBackgroundIndex < 0)
			{
				return null;
			}
			return _Backgrounds[_CurrentBackgroundIndex];
		}
	}

	/// <summary>
	/// An index with no background shows none, and is still reported so that loading goes on.
	/// </summary>
	public void LoadBackground(int backgroundIndex, Action onLoaded)
	{
		TurnOffCurrentBackground();

		if (backgroundIndex >= 0 && backgroundIndex < _Backgrounds.Length && _Backgrounds[backgroundIndex] != null)
		{
			_CurrentBackgroundIndex = backgroundIndex;
			_Backgrounds[backgroundIndex].gameObject.SetActive(true);
		}
		else
		{
			Debug.LogWarning("BackgroundManager: no background " + backgroundIndex);
		}

		StartCoroutine(ReportLoaded(onLoaded));
	}

	public void TurnOffCurrentBackground()
	{
		if (_CurrentBackgroundIndex >= 0)
		{
			_Backgrounds[_CurrentBackgroundIndex].gameObject.SetActive(false);
			_CurrentBackgroundIndex = -1;
		}
	}

	/// <summary>
	/// On the way back to the title, every background a level left on goes off.
	/// </summary>
	public void TurnOffPreviousLevelBackground()
	{
		foreach (BackgroundInfo background in _Backgrounds)
		{
			if (background != null)
			{
				background.gameObject.SetActive(false);
			}
		}
		_CurrentBackgroundIndex = -1;
	}

	/// <summary>
	/// The shown background's cameras follow the play camera over the given playable area.
	/// </summary>
	public void InitializeBackgroundCamera(RectangularBounds playableArea)
	{
		if (CurrentBackgroundInfo == null)
		{
			return;
		}

		foreach (BackgroundCamera backgroundCamera in CurrentBackgroundInfo.GetComponentsInChildren<BackgroundCamera>(true))
		{
			backgroundCamera.Initialize(playableArea);
		}
	}

	public void ResetBackgroundCamera()
	{
		foreach (BackgroundInfo background in _Backgrounds)
		{
			if (background == null)
			{
				continue;
			}

			foreach (BackgroundCamera backgroundCamera in background.GetComponentsInChildren<BackgroundCamera>(true))
			{
				backgroundCamera.Reset();
			}
		}
	}

	private IEnumerator ReportLoaded(Action onLoaded)
	{
		yield return null;

		if (onLoaded != null)
		{
			onLoaded();
		}
		else
		{
			SingletonBase<LevelLoader>.Instance.BackgroundFinishedLoading();
		}
	}
}
