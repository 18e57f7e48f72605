using UnityEngine;

/// <summary>
/// Runs the cycle Off, then Warmup (particles, WarmUpTime), then On (beam, TimeOn), then back
/// to Off for Interval - WarmUpTime. With Interval 3, WarmUpTime 1 and TimeOn 1, that is 2s off,
/// 1s warmup and 1s on. Interval must not be less than WarmUpTime.
/// </summary>
public class ElectricityBeamHazard : MonoBehaviour
{

    public float InitialDelay = 0.01f;
    public float TimeOn;

    public float Interval;

    public float WarmUpTime;

    public GameObject DamageBeam;

    public ParticleSystem Particle1;
    public ParticleSystem Particle2;

    private BeamState beamState;

    private IndependentTimer countdownTimer;

    private enum BeamState
    {
        On,
        Off,
        Warmup
    }

    // Use this for initialization
    void Start()
    {
        beamState = BeamState.Off;
        DamageBeam.SetActive(false);

        countdownTimer = gameObject.AddComponent<IndependentTimer>();
        countdownTimer.TimerFinished += Countdown_TimerFinished;

        countdownTimer.StartTimer(InitialDelay);

        Particle1.enableEmission = false;
        Particle2.enableEmission = false;
    }

    void Countdown_TimerFinished()
    {
        if (beamState == BeamState.On)
        {
            DamageBeam.SetActive(false);

            countdownTimer.StartTimer(Interval - WarmUpTime);
            beamState = BeamState.Off;
        }
        else if (beamState == BeamState.Off)
        {
            countdownTimer.StartTimer(WarmUpTime);
            beamState = BeamState.Warmup;

            Particle1.enableEmission = true;
            Particle2.enableEmission = true;
        }
        else if (beamState == BeamState.Warmup)
        {
            DamageBeam.SetActive(true);

            countdownTimer.StartTimer(TimeOn);

            beamState = BeamState.On;

            Particle1.enableEmission = false;
            Particle2.enableEmission = false;
        }
    }

    private void OnEnable()
    {
        SingletonBase<WorldManager>.Instance.AddResetObject(gameObject);
    }

    public void SceneReset()
    {
        DamageBeam.SetActive(false);
        beamState = BeamState.Off;
        countdownTimer.StartTimer(InitialDelay);
        Particle1.enableEmission = false;
        Particle2.enableEmission = false;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
