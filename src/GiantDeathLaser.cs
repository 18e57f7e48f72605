/*
 * Cycles a laser through three timed states. While recharging, the beam is off. While heating up,
 * a particle emitter runs and its particles are drawn toward a center point. While firing, the
 * beam is on and the camera shakes. ChangeState resets the time counter and runs the entry action
 * of the new state; UpdateState adds frame time and lets the current state's update decide when to
 * move on, so the order is recharging, heating up, firing, then recharging again. Each frame also
 * sphere-casts along the local right axis and logs the hit point.
 */
using UnityEngine;

public class GiantDeathLaser : MonoBehaviour
{
	public Transform myCenterPoint;

	[SerializeField]
	private GameObject myLaser;

	[SerializeField]
	private float rechargeTime;
	[SerializeField]
	private float heatingUpTime;
	[SerializeField]
	private float firingTime;

	[SerializeField]
	private float particleHeatUpSpeed;

	private enum GiantDeathLaserState
	{
		recharging,
		heatingUp,
		Firing
	}

	private GiantDeathLaserState laserState;

	private float currentTimeInState;

	private ParticleSystem myEmitter;

	// Use this for initialization
	void Start()
	{
		myEmitter = transform.GetComponentInChildren<ParticleSystem>();
		if (myEmitter == null)
		{
			Debug.LogError("Couldn't find particle emitter in Giant Death Laser object");
		}
		myEmitter.enableEmission = false;
		ChangeState(GiantDeathLaserState.recharging);
		currentTimeInState = 0f;
	}
	// Update is called once per frame
	void Update()
	{
		UpdateState();

		Ray ray = new Ray(transform.position, transform.right);
		RaycastHit hit = new RaycastHit();
		// The mask has only layer 15 set, so the cast ignores every other layer.
		int layerMask = 1 << 15;

		// This is a sphere cast with a radius of 1 unit, out to 25 units; when nothing is hit, the
		// struct keeps its default, so the logged point is zero.
		Physics.SphereCast(ray, 1f, out hit, 25f, layerMask);

		Debug.Log(hit.point);
	}

	private void PullInParticles()
	{
		if (myEmitter == null)
			return;

		// The buffer is sized to the live particle count; GetParticles returns how many particles
		// it copied, and that count is passed back to SetParticles.
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[myEmitter.particleCount];

		int count = myEmitter.GetParticles(particles);

		for (int i = 0; i < particles.Length; i++)
		{
			// Each call moves every particle a fraction Time.deltaTime * particleHeatUpSpeed of
			// its remaining distance to the center; for example, 0.016 * 5 = 0.08 brings it 8
			// percent closer per call.
			particles[i].position = Vector3.Lerp(particles[i].position, myCenterPoint.position, Time.deltaTime * particleHeatUpSpeed);
		}

		myEmitter.SetParticles(particles, count);
	}
	
	private void ChangeState(GiantDeathLaserState newState)
	{
		// Each state's timer starts from zero whenever the state changes, including the first
		// state set in Start.
		currentTimeInState = 0f;

		laserState = newState;
		switch(newState)
		{
			case GiantDeathLaserState.recharging:
				EnterRechargeState();
				break;
			case GiantDeathLaserState.heatingUp:
				EnterHeatingUpState();
				break;
			case GiantDeathLaserState.Firing:
				EnterFiringState();
				break;
		}
	}

	private void UpdateState()
	{
		currentTimeInState += Time.deltaTime;
		switch(laserState)
		{
			case GiantDeathLaserState.recharging:
				UpdateRechargeState();
				break;
			case GiantDeathLaserState.heatingUp:
				UpdateHeatingUpState();
				break;
			case GiantDeathLaserState.Firing:
				UpdateFiringState();
				break;
		}
	}

	private void EnterRechargeState()
	{
		myLaser.SetActive(false);
	}

	private void UpdateRechargeState()
	{
		// The test is strictly greater, so each state lasts its set time plus up to one frame.
		if (currentTimeInState > rechargeTime)
		{
			ChangeState(GiantDeathLaserState.heatingUp);
		}
	}

	private void EnterHeatingUpState()
	{
		myEmitter.enableEmission = true;
	}
	
	private void UpdateHeatingUpState()
	{
		PullInParticles();
		// The pull runs twice per frame, so the particles close in about twice as fast as one
		// call's fraction.
		PullInParticles();
		if (currentTimeInState > heatingUpTime)
		{
			ChangeState(GiantDeathLaserState.Firing);
		}
	}

	private void EnterFiringState()
	{
		myLaser.SetActive(true);
		
		myEmitter.enableEmission = false;
		
		SingletonBase<CameraController>.Instance.ShakeUI();
		
		SingletonBase<CameraController>.Instance.Shake(.8f);
	}
	
	private void UpdateFiringState()
	{
		if (currentTimeInState > firingTime)
		{
			ChangeState(GiantDeathLaserState.recharging);
		}
	}
}
