using System;
using UnityEngine;

/// <summary>
/// The match clock shown during play. It counts MatchOptions.GameTimeOption seconds down on an
/// IndependentTimer (real time) and tells its parent screen through GameTimer_TimerFinished when
/// they run out; with no time limit (-1) it stays hidden and never runs.
/// </summary>
public class GameTimer : MonoBehaviour
{
	[SerializeField]
	private UILabel _TimerLabel;
	[SerializeField]
	private float _FadeTime = 0.3f;

	protected IndependentTimer gameTimer;
	/// <summary>
	/// Formatted with hours, minutes, seconds and milliseconds (indices 0 to 3); 95 seconds shows
	/// as 1:35.
	/// </summary>
	protected string timerFormat = "{1}:{2:D2}";

	private BaseScreen _ParentScreen;

	protected virtual void Start()
	{
		SetupTimer();
	}

	/// <summary>
	/// Redraws the time while the clock runs, so a stopped clock keeps showing where it stopped.
	/// </summary>
	protected virtual void Update()
	{
		if (gameTimer != null && gameTimer.IsRunning)
		{
			SetTimerString(FormatTime(GetTimeInSeconds()));
		}
	}

	public void SetParent(BaseScreen parent)
	{
		_ParentScreen = parent;
	}

	/// <summary>
	/// Moves the label to where the current level shows its clock, at that level's font size.
	/// Levels without a timer container keep the label where it is.
	/// </summary>
	public void SetupLevelLabel()
	{
		Level level = SingletonBase<LevelManager>.Instance.CurrentLevel;
		if (_TimerLabel == null || level == null || level.TimerContainer == null)
		{
			return;
		}

		_TimerLabel.transform.position = level.TimerContainer.transform.position;
		if (level.TimerContainer.TimerFontSize > 0)
		{
			_TimerLabel.fontSize = level.TimerContainer.TimerFontSize;
		}
	}

	/// <summary>
	/// Adds the IndependentTimer once; every call sets its type again.
	/// </summary>
	protected void SetupTimer()
	{
		if (gameTimer == null)
		{
			gameTimer = gameObject.AddComponent<IndependentTimer>();
			gameTimer.TimerFinished += GameTimer_TimerFinished;
		}
		SetTimerType();
	}

	protected virtual void SetTimerType()
	{
		gameTimer.TimerType = IndependentTimerType.Countdown;
	}

	/// <summary>
	/// A reset starts the full match time again; otherwise the clock goes on from the time it had
	/// left. With no time limit the clock is hidden instead.
	/// </summary>
	public virtual void StartTimer(bool isReset)
	{
		SetupTimer();
		if (MatchOptions.GameTimeOption == -1)
		{
			gameTimer.StopTimer();
			Hide(true);
			return;
		}

		Show();
		float timerLength = isReset ? MatchOptions.GameTimeOption : Mathf.Max(0f, gameTimer.TimeRemaining);
		gameTimer.StartTimer(timerLength);
		SetTimerString(FormatTime(timerLength));
	}

	public void Stop()
	{
		if (gameTimer != null)
		{
			gameTimer.StopTimer();
		}
	}

	/// <summary>
	/// Stops the clock and shows zero until it is started again.
	/// </summary>
	public void ResetTime()
	{
		SetupTimer();
		gameTimer.StopTimer();
		SetTimerString(FormatTime(0f));
	}

	/// <summary>
	/// A countdown answers the seconds left; a stopwatch the seconds run, without paused time.
	/// </summary>
	public virtual float GetTimeInSeconds()
	{
		if (gameTimer == null)
		{
			return 0f;
		}
		if (gameTimer.TimerType == IndependentTimerType.Countdown)
		{
			return Mathf.Max(0f, gameTimer.TimeRemaining);
		}
		return gameTimer.TimeSinceStart;
	}

	/// <summary>
	/// The clock's own running time, without the penalty seconds a subclass adds in
	/// GetTimeInSeconds.
	/// </summary>
	public float GetTimeInSecondsMinusPenalties()
	{
		if (gameTimer == null)
		{
			return 0f;
		}
		return gameTimer.TimeSinceStart;
	}

	public virtual void Show()
	{
		iTween.Stop(gameObject);
		SetLabelAlpha(1f);
		NGUITools.SetActive(gameObject, true);
	}

	/// <summary>
	/// Fades the clock out, or hides it at once when instant or already out of view.
	/// </summary>
	public void Hide(bool instant)
	{
		if (instant || !gameObject.activeInHierarchy)
		{
			HideComplete();
			return;
		}

		iTween.Stop(gameObject);
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f,
												"to", 0f,
												"time", _FadeTime,
												"onupdate", "SetLabelAlpha",
												"oncomplete", "HideComplete"));
	}

	protected void SetTimerString(string text)
	{
		if (_TimerLabel != null)
		{
			_TimerLabel.text = text;
		}
	}

	/// <summary>
	/// Whole seconds are rounded up for a countdown, so the clock reads 0:00 only when time is up.
	/// </summary>
	private string FormatTime(float seconds)
	{
		TimeSpan timeSpan = TimeSpan.FromSeconds(Mathf.CeilToInt(seconds));
		return string.Format(timerFormat, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds, timeSpan.Milliseconds);
	}

	private void SetLabelAlpha(float alpha)
	{
		if (_TimerLabel != null)
		{
			_TimerLabel.alpha = alpha;
		}
	}

	private void HideComplete()
	{
		iTween.Stop(gameObject);
		NGUITools.SetActive(gameObject, false);
	}

	private void GameTimer_TimerFinished()
	{
		SetTimerString(FormatTime(0f));
		if (_ParentScreen != null)
		{
			_ParentScreen.SendMessage("GameTimer_TimerFinished", null, SendMessageOptions.DontRequireReceiver);
		}
	}
}
