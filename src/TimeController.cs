/*
 * Owns the physics timestep and the slow-motion effect. Awake picks a per-platform timestep for
 * versus or challenge mode and derives a multiplier from it. SlowDownTime lowers the time scale
 * after one fixed update and starts a timer that restores normal speed. It also blocks new
 * triggers for 2.5 seconds through a second timer. SetTimeScale keeps fixedDeltaTime proportional
 * to the time scale.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class TimeController : SingletonBase<TimeController>
{
    private const float baseTimestepMultiplier = 120f;

    [SerializeField]
    private List<PlatformTimeStep> _TimeSteps;

    private float currentTime;
    private float startTime;
    private IndependentTimer slowTimer;
    private IndependentTimer stopTimer;
    private IndependentTimer delayTimer;
    private float timestepMultiplier;

    public float TimestepMultipler
    {
        get { return timestepMultiplier; }
    }

    public float slowDelay = 1.0f;
    public float slowTimeScale = 0.15f;
    public float stopTime = 0.3f;

    public int battleCryOneInXTimes = 2;

    public float TimeStep { get; set; }

    bool canTriggerSlowMo = true;

    public bool IsInSlowMo()
    {
        return slowTimer.TimeRemaining > 0;
    }
    
    public float TimeOffsetForForce { get; private set; }


    void Awake()
    {
        SetTimeStep();
    }

    public void SetTimeStep()
    {
        var runtimePlatform = PlatformController.GetCurrentPlatform();
        // An entry matches when its flags contain every flag of the running platform. First throws
        // if none match, so the list must cover every platform.
        var platformTimeStep = _TimeSteps.First(timestep => (runtimePlatform & timestep.Platforms) == runtimePlatform);
        if(SingletonBase<PlayerOptions>.Instance.IsInChallengeMode)
        {
            TimeStep = platformTimeStep.TimeStepChallengeMode.TimeStep;
            TimeOffsetForForce = platformTimeStep.TimeStepChallengeMode.TimeOffsetForForceArea;
        }
        else
        {
            TimeStep = platformTimeStep.TimeStepVersus.TimeStep;
            TimeOffsetForForce = platformTimeStep.TimeStepVersus.TimeOffsetForForceArea;
        }
        UpdateTimestepMultiplier();
        // Sets the physics step for a time scale of 1; SetTimeScale later scales it.
        Time.fixedDeltaTime = TimeStep;
    }

    void Start()
    {
        slowTimer = gameObject.AddComponent<IndependentTimer>();
        slowTimer.TimerFinished += slowTimer_TimerFinished;

        stopTimer = gameObject.AddComponent<IndependentTimer>();
        stopTimer.TimerFinished += stopTimer_TimerFinished;

        delayTimer = gameObject.AddComponent<IndependentTimer>();
        delayTimer.TimerFinished += DelayTimerFinished;
    }

    void DelayTimerFinished()
    {
        canTriggerSlowMo = true;
    }

    void UpdateTimestepMultiplier()
    {
        // Works out to 1.2 / TimeStep: a 0.01 s step gives 120, and a 0.02 s step gives 60.
        timestepMultiplier = ((1f / 100f) / TimeStep) * baseTimestepMultiplier;
    }

    void Update()
    {
    }

    void stopTimer_TimerFinished()
    {
        StopFinished();
    }

    void slowTimer_TimerFinished()
    {
        SlowFinished();
    }

    public void StopFinished()
    {
        ResetTimeScale();
    }

    public void SlowFinished()
    {
        ResetTimeScale();
    }

    void ResetTimeScale()
    {
        SetTimeScale(1);
        // Bloom ramps down over a fifth of slowDelay, which is 0.2 seconds with the default of
        // 1.0.
        SingletonBase<PostEffectController>.Instance.RampDownBloom(slowDelay * 0.2f);
        SingletonBase<PostEffectController>.Instance.ResetAberration();
    }



    public void SlowDownTime()
    {
        // Slow motion needs the option on, local play, and no trigger while the 2.5-second delay
        // timer is still running.
        if (GameOptions.AllowSlowMo && SingletonBase<PlayerOptions>.Instance.IsInLocalPlay && canTriggerSlowMo)
        {
            canTriggerSlowMo = false;

            // When this timer finishes it sets canTriggerSlowMo back to true.
            delayTimer.StartTimer(2.5f);

            SingletonBase<SFXManager>.Instance.PlaySound("SFX_TimeSlowheartBeat");

            MusicPlayer.ReduceVolume();
            //make the time start slow
            slowTimer.StartTimer(slowDelay);
            // The time scale drops only after the next fixed update, while the slow timer is
            // already counting.
            StartCoroutine(WaitForSlow());
            SingletonBase<PostEffectController>.Instance.RampUpBloom(slowDelay * 0.2f);
        }
    }

    IEnumerator WaitForSlow()
    {
        yield return new WaitForFixedUpdate();

        SetTimeScale(slowTimeScale);
    }

    public void SetTimeScale(float factor)
    {
        Time.timeScale = factor;
        // Scaling the step with the time scale keeps the number of physics steps per real second
        // constant. For example, a TimeStep of 0.01 at scale 0.15 gives 0.0015, which is still 100
        // steps per real second.
        Time.fixedDeltaTime = factor * TimeStep;
    }
}

[System.Serializable]
public class PlatformTimeStep
{
    [EnumFlagsAttribute]
    public CustomRuntimePlatforms Platforms;
    /// <summary>
    /// Used unless PlayerOptions reports challenge mode at the moment SetTimeStep runs.
    /// </summary>
    public TimeStepGroup TimeStepVersus;
    public TimeStepGroup TimeStepChallengeMode;
}

[System.Serializable]
public class TimeStepGroup
{
    public float TimeStep;
    public float TimeOffsetForForceArea;
}
