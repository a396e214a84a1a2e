// Stand-in for the Unity engine: ParticleSystem; it holds its settings and emits nothing.
namespace UnityEngine
{
    public partial class ParticleSystem : Component
    {
        Color _startColor = Color.white;

        public MainModule main { get { return new MainModule(this); } }

        public partial struct MainModule
        {
            readonly ParticleSystem _system;
            internal MainModule(ParticleSystem system) { _system = system; }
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
