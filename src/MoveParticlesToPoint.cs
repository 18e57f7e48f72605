using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class MoveParticlesToPoint : MonoBehaviour
{	
	public Vector3 TargetPositionOffset;

    public float ParticleSpeed = 1f;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		MoveParticles();
	}

	private void MoveParticles()
	{
		//Get the particules
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[particleSystem.particleCount];
		// copiedCount is the number of particles actually copied into the array.
		int copiedCount = particleSystem.GetParticles(particles);

		//Check particulesPositions
		int i = 0;
		while (i < particles.Length)
		{
			//Move particules to target with lerp
			particles[i].position = Vector3.Lerp(particles[i].position, TargetPositionOffset, Time.deltaTime * ParticleSpeed);
			i++;
		}
		//Apply particules move
		particleSystem.SetParticles(particles, copiedCount);
	}
}
