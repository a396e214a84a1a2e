// Stand-in for the Unity engine: AnimationEvent, a named call at a time of a clip.
namespace UnityEngine
{
    public sealed partial class AnimationEvent
    {
        public float time { get; set; }
        public string functionName { get; set; } = "";
        public string stringParameter { get; set; } = "";
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
    }
}
