// Stand-in for the Unity engine: ParticleSystem, a component placed in the scene (emits nothing).
namespace UnityEngine
{
    public partial class ParticleSystem : Component { }
}
