/*
 * Measures with Time.realtimeSinceStartup, so Time.timeScale does not slow it, either as a
 * countdown that raises TimerFinished at zero or as a stopwatch read through TimeSinceStart.
 * StartTimer resets the start time and pause bookkeeping, and Update refreshes times only while
 * running and unpaused. Pauses from both OnApplicationPause and IPausable.OnPause pass through
 * GamePaused.
 */
using UnityEngine;

public class IndependentTimer : MonoBehaviour, IPausable
{
	public event IndependentTimer.TimerEventHandler TimerFinished;

	public float CurrentTime
	{
		get
		{
			return this.currentTime;
		}
	}

	public float TimeRemaining
	{
		get
		{
			return this.timeRemaining;
		}
	}

	public IndependentTimerType TimerType
	{
		get
		{
			return this.timerType;
		}
		set
		{
			this.timerType = value;
		}
	}

	public bool IsRunning
	{
		get
		{
			return this.isRunning;
		}
	}

	public float TimeSinceStart
	{
		get
		{
			return this.currentTime - this.startTime - this.totalPauseTime;
		}
	}

	public bool IsPausable
	{
		get
		{
			return this.isPausable;
		}
		set
		{
			this.isPausable = value;
		}
	}

	public void StartTimer(float timerLength)
	{
		this.timerLength = timerLength;
		this.StartTimer();
	}

	public void StartTimer()
	{
		this.startTime = Time.realtimeSinceStartup;
		this.currentTime = this.startTime;
		this.isRunning = true;
		this.isGamePaused = false;
		this.totalPauseTime = 0f;
	}

	public void StopTimer()
	{
		this.isRunning = false;
	}

	private void Update()
	{
		if (this.isRunning && !this.isGamePaused)
		{
			this.currentTime = Time.realtimeSinceStartup;
			if (this.timerType == IndependentTimerType.Countdown)
			{
				// Example: length 10, started at realtime 50, now 57 gives 3 seconds left.
				this.timeRemaining = this.timerLength - (this.currentTime - this.startTime);
				if (this.timeRemaining <= 0f)
				{
					// TimerCompleted stops the timer before raising the event, so it fires once
					// per run.
					this.TimerCompleted();
				}
			}
		}
	}

	private void OnApplicationPause(bool isPaused)
	{
		this.GamePaused(isPaused);
	}

	private void TimerCompleted()
	{
		this.StopTimer();
		if (this.TimerFinished != null)
		{
			this.TimerFinished();
		}
	}

	public void OnPause(bool isPaused)
	{
		this.GamePaused(isPaused);
	}

	/// <summary>
	/// Ignored when the timer is not pausable. On resume a countdown's start time is moved forward so
	/// the remaining time stays as it was at pause; in challenge mode, and for a stopwatch, only
	/// totalPauseTime absorbs the pause.
	/// </summary>
	private void GamePaused(bool isPaused)
	{
		if (this.isPausable)
		{
			this.isGamePaused = isPaused;
			if (!isPaused)
			{
				if (this.timerType == IndependentTimerType.Countdown && !SingletonBase<PlayerOptions>.Instance.IsInChallengeMode)
				{
					// Example: length 10, paused with 6 left, resumed at realtime 100: startTime
					// becomes 96, so the next Update again gives 6.
					this.startTime = Time.realtimeSinceStartup - (this.timerLength - this.timeRemaining);
				}
				else
				{
					// A stopwatch paused from realtime 20 to 25 adds 5 here, which TimeSinceStart
					// subtracts.
					this.totalPauseTime += Time.realtimeSinceStartup - this.timeAtPause;
				}
			}
			else
			{
				this.timeAtPause = Time.realtimeSinceStartup;
			}
		}
	}

	private float startTime;

	private float currentTime;

	private float timeRemaining;

	private float timerLength;

	private IndependentTimerType timerType = IndependentTimerType.Countdown;

	private float totalPauseTime;

	private float timeAtPause;

	private bool isRunning;

	private bool isGamePaused;

	private bool isPausable = true;

	public delegate void TimerEventHandler();
}
