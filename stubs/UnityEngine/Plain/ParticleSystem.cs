// Stand-in for Unity's ParticleSystem with its MainModule, EmissionModule, MinMaxCurve,
// MinMaxGradient and Particle, plain: settings are kept and Play/Stop/Pause switch the emitting
// state; no particle is simulated (the particle list is only what SetParticles put there).
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        private bool m_emitting;
        private Particle[] m_particles = new Particle[0];

        // MainModule and EmissionModule values live here: the modules are views of this system.
        internal bool m_loop = true;
        internal float m_startSize = 1f;
        internal MinMaxCurve m_startSpeed = new MinMaxCurve(5f);
        internal MinMaxCurve m_startRotation = new MinMaxCurve(0f);
        internal MinMaxGradient m_startColor = new MinMaxGradient(Color.white);
        internal float m_startLifetimeMultiplier = 5f;
        internal float m_gravityModifierMultiplier = 0f;
        internal MinMaxCurve m_rateOverTime = new MinMaxCurve(10f);

        /// <summary>Length of one cycle in seconds (5 as a new system; host-settable).</summary>
        public float duration { get; set; } = 5f;

        /// <summary>Playback position in seconds.</summary>
        public float time { get; set; }

        public bool loop { get { return m_loop; } set { m_loop = value; } }

        public float startSize { get { return m_startSize; } set { m_startSize = value; } }

        public bool isEmitting { get { return m_emitting; } }

        public int particleCount { get { return m_particles.Length; } }

        public MainModule main { get { return new MainModule(this); } }

        public EmissionModule emission { get { return new EmissionModule(this); } }

        /// <summary>
        /// Play() and Stop() here reach only this system; in Unity their withChildren parameter
        /// defaults to true, so the plain calls also play or stop the child systems.
        /// </summary>
        public void Play() { m_emitting = true; }
        public void Play(bool withChildren)
        {
            Play();
            if (withChildren) ForChildren(true);
        }

        /// <summary>Stops emitting (the particles already out are left, as Unity's default).</summary>
        public void Stop() { m_emitting = false; }
        public void Stop(bool withChildren)
        {
            Stop();
            if (withChildren) ForChildren(false);
        }

        /// <summary>
        /// Pause here only clears the emitting flag, the same as Stop. In Unity, Pause freezes the
        /// whole simulation, and a later Play resumes from that point.
        /// </summary>
        public void Pause() { m_emitting = false; }

        public void Clear() { m_particles = new Particle[0]; }

        /// <summary>Restarts at time t and leaves the system paused, as Unity's Simulate(t).</summary>
        public void Simulate(float t)
        {
            m_emitting = false;
            time = loop || duration <= 0f ? t : Mathf.Min(t, duration);
        }

        public int GetParticles(Particle[] particles)
        {
            int n = System.Math.Min(particles.Length, m_particles.Length);
            System.Array.Copy(m_particles, particles, n);
            return n;
        }

        public void SetParticles(Particle[] particles, int size)
        {
            m_particles = new Particle[size];
            System.Array.Copy(particles, m_particles, size);
        }

        private void ForChildren(bool play)
        {
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
            {
                if (ReferenceEquals(ps, this)) continue;
                if (play) ps.Play(); else ps.Stop();
            }
        }

        public struct MainModule
        {
            private readonly ParticleSystem m_ps;
            internal MainModule(ParticleSystem ps) { m_ps = ps; }

            public bool loop { get { return m_ps.m_loop; } set { m_ps.m_loop = value; } }
            public MinMaxCurve startSpeed { get { return m_ps.m_startSpeed; } set { m_ps.m_startSpeed = value; } }
            public MinMaxCurve startRotation { get { return m_ps.m_startRotation; } set { m_ps.m_startRotation = value; } }
            public MinMaxGradient startColor { get { return m_ps.m_startColor; } set { m_ps.m_startColor = value; } }
            public float startLifetimeMultiplier
            {
                get { return m_ps.m_startLifetimeMultiplier; }
                set { m_ps.m_startLifetimeMultiplier = value; }
            }
            public float gravityModifierMultiplier
            {
                get { return m_ps.m_gravityModifierMultiplier; }
                set { m_ps.m_gravityModifierMultiplier = value; }
            }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem m_ps;
            internal EmissionModule(ParticleSystem ps) { m_ps = ps; }

            public MinMaxCurve rateOverTime { get { return m_ps.m_rateOverTime; } set { m_ps.m_rateOverTime = value; } }
        }

        public struct MinMaxCurve
        {
            private float m_min;
            private float m_max;

            /// <summary>The single value; the same slot as constantMax, as in Unity.</summary>
            public float constant { get { return m_max; } set { m_max = value; } }
            public float constantMin { get { return m_min; } set { m_min = value; } }
            public float constantMax { get { return m_max; } set { m_max = value; } }

            public MinMaxCurve(float constant)
            {
                m_min = 0f;
                m_max = constant;
            }

            public MinMaxCurve(float min, float max)
            {
                m_min = min;
                m_max = max;
            }

            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct MinMaxGradient
        {
            public Color color { get; set; }

            public MinMaxGradient(Color color) { this.color = color; }

            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        public struct Particle
        {
            public float remainingLifetime { get; set; }
        }
    }
}
