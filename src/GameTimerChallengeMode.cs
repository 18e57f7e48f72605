/*
 * Runs a stopwatch-style challenge timer that redraws elapsed time plus penalty seconds every
 * frame. Calling StartTimer with a reset restarts the stopwatch and clears penalties.
 */
using System;
using UnityEngine;

public class GameTimerChallengeMode : GameTimer
{
    private float penaltyTime;

    public GameTimerChallengeMode()
    {
    }

    protected override void Start()
    {
        // Index 0 (hours) is skipped, so 3725.5 seconds displays as "02:05.500" and the hour is
        // dropped.
        timerFormat = "{1:D2}:{2:D2}.{3:D3}";
        base.Start();
    }

    public override void Show()
    {
        this.gameObject.SetActive(true);
    }

    protected override void Update()
    {
        TimeSpan timeSpan = TimeSpan.FromSeconds(GetTimeInSeconds());
        this.SetTimerString(string.Format(timerFormat, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds, timeSpan.Milliseconds));
    }

    public override void StartTimer(bool isReset)
    {
        Show();

        // Without a reset, the timer is only shown, and the running stopwatch and penalties are
        // kept.
        if (isReset)
        {
            this.SetupTimer();
            this.gameTimer.StartTimer();
            this.penaltyTime = 0;
        }
    }

    public override float GetTimeInSeconds()
    {
        return gameTimer.TimeSinceStart + penaltyTime;
    }

    public void AddPenaltyTime(int penaltyAmount)
    {
        this.penaltyTime += penaltyAmount;
    }

    protected override void SetTimerType()
    {
        gameTimer.TimerType = IndependentTimerType.StopWatch;
    }
}
