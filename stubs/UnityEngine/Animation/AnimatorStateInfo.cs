// Stand-in for the Unity engine: AnimatorStateInfo, where an animator layer stands in a state.
namespace UnityEngine
{
    public partial struct AnimatorStateInfo
    {
        public int fullPathHash { get; internal set; }
        public int shortNameHash { get; internal set; }
        public int nameHash { get { return fullPathHash; } }
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public float speed { get; internal set; }
        public bool loop { get; internal set; }
        public bool IsName(string name)
        {
            int h = Animator.StringToHash(name);
            return fullPathHash != 0 && (h == fullPathHash || h == shortNameHash);
        }
    }
}
