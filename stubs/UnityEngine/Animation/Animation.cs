// Stand-in for the Unity engine: Animation (the legacy player), its clips in order, each with its
// AnimationState; enumerating it gives the states.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> _states = new List<AnimationState>();

        public int GetClipCount() { return _states.Count; }
        public void AddClip(AnimationClip clip, string newName)
        {
            _states.RemoveAll(s => s.name == newName);
            _states.Add(new AnimationState { clip = clip, name = newName });
        }
        public void RemoveClip(AnimationClip clip) { _states.RemoveAll(s => s.clip == clip); }
        public AnimationState this[string name] { get { return _states.Find(s => s.name == name); } }
        public IEnumerator GetEnumerator() { return _states.ToArray().GetEnumerator(); }
    }
}
