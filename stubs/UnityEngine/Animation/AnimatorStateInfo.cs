// Stand-in for the Unity engine: AnimatorStateInfo, the state an animator layer is playing.
namespace UnityEngine
{
    public partial struct AnimatorStateInfo
    {
        internal string name;
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) { return this.name == name; }
    }
}
