// Stand-in for Unity's ParticleSystem: holds its settings and the particles that Emit makes (nothing is
// drawn or moved). An emitted particle starts at the system's position and lives Unity's default start
// lifetime of 5 s of game time; Clear removes them all. A system counts as alive while it has particles,
// or while its emission is on within Unity's default duration (5 s) from when the system was made.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private const float Lifetime = 5f;
        private const float Duration = 5f;

        // Not copied by Instantiate: a copy is made at its own time.
        [NonSerialized]
        private float _MadeAt = Time.time;

        // Replaced, never changed in place, so a copy made by Instantiate keeps its own particles.
        private Particle[] _Particles = new Particle[0];

        public struct Particle
        {
            internal float deathTime;

            public Vector3 position { get; set; }
        }

        public bool enableEmission { get; set; } = true;

        public int particleCount
        {
            get { return LiveParticles().Length; }
        }

        /// <summary>In radians.</summary>
        public float startRotation { get; set; }

        public Color startColor { get; set; } = Color.white;

        public bool IsAlive()
        {
            return LiveParticles().Length > 0 || (enableEmission && Time.time < _MadeAt + Duration);
        }

        public void Clear()
        {
            _Particles = new Particle[0];
        }

        public void Emit(int count)
        {
            List<Particle> particles = new List<Particle>(LiveParticles());
            for (int i = 0; i < count; i++)
            {
                Particle particle = new Particle();
                particle.position = transform.position;
                particle.deathTime = Time.time + Lifetime;
                particles.Add(particle);
            }
            _Particles = particles.ToArray();
        }

        /// <summary>Copies as many live particles as fit and returns how many were copied.</summary>
        public int GetParticles(Particle[] particles)
        {
            Particle[] live = LiveParticles();
            int count = Math.Min(particles.Length, live.Length);
            Array.Copy(live, particles, count);
            return count;
        }

        /// <summary>The first size particles replace the system's particles.</summary>
        public void SetParticles(Particle[] particles, int size)
        {
            Particle[] kept = new Particle[Math.Max(0, Math.Min(size, particles.Length))];
            Array.Copy(particles, kept, kept.Length);
            _Particles = kept;
        }

        private Particle[] LiveParticles()
        {
            float now = Time.time;
            _Particles = Array.FindAll(_Particles, particle => particle.deathTime > now);
            return _Particles;
        }
    }
}
