// Stand-in for the Unity engine: ParticleSystem; it holds its settings and its live particles (a test or
// the art puts them there) and emits nothing.
namespace UnityEngine
{
    public partial class ParticleSystem : Component
    {
        Color _startColor = Color.white;
        int _maxParticles = 1000;
        Particle[] _particles = new Particle[0];

        public int particleCount { get { return _particles.Length; } }
        /// <summary>Copies the live particles into the array; returns how many.</summary>
        public int GetParticles(Particle[] particles)
        {
            int n = System.Math.Min(particles.Length, _particles.Length);
            System.Array.Copy(_particles, particles, n);
            return n;
        }
        /// <summary>The first size particles of the array become the live ones.</summary>
        public void SetParticles(Particle[] particles, int size)
        {
            _particles = new Particle[System.Math.Min(size, _maxParticles)];
            System.Array.Copy(particles, _particles, _particles.Length);
        }

        public partial struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 rotation3D { get; set; }
            public float remainingLifetime { get; set; }
        }

        public MainModule main { get { return new MainModule(this); } }

        public partial struct MainModule
        {
            readonly ParticleSystem _system;
            internal MainModule(ParticleSystem system) { _system = system; }
            public int maxParticles { get { return _system._maxParticles; } set { _system._maxParticles = value; } }
            public MinMaxGradient startColor { get { return new MinMaxGradient(_system._startColor); } set { _system._startColor = value.color; } }
        }

        public partial struct MinMaxGradient
        {
            public MinMaxGradient(Color color) { this.color = color; }
            public Color color { get; set; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }
    }
}
