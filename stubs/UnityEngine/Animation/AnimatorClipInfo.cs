// Stand-in for the Unity engine: AnimatorClipInfo, a clip playing in an animator layer.
namespace UnityEngine
{
    public partial struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
        public float weight { get; internal set; }
    }
}
