// Stand-in for the Unity engine: AnimationState, one clip of an Animation under its name.
namespace UnityEngine
{
    public partial class AnimationState
    {
        public AnimationClip clip { get; internal set; }
        public string name { get; set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float length { get { return clip != null ? clip.length : 0f; } }
    }
}
