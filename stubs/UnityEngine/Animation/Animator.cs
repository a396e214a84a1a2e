// Stand-in for the Unity engine: Animator, its controller, the state each layer plays and its parameters.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Animator : Behaviour
    {
        readonly Dictionary<int, AnimatorStateInfo> _states = new Dictionary<int, AnimatorStateInfo>();
        readonly Dictionary<string, int> _ints = new Dictionary<string, int>();
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
        // Layer -1 is the first layer; a normalized time of -infinity keeps the time of a state already playing.
        public void Play(string stateName, int layer, float normalizedTime)
        {
            int l = layer < 0 ? 0 : layer;
            AnimatorStateInfo cur;
            bool same = _states.TryGetValue(l, out cur) && cur.name == stateName;
            float t = float.IsNegativeInfinity(normalizedTime) ? (same ? cur.normalizedTime : 0f) : normalizedTime;
            _states[l] = new AnimatorStateInfo { name = stateName, normalizedTime = t };
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo s;
            return _states.TryGetValue(layerIndex, out s) ? s : default(AnimatorStateInfo);
        }
        public void SetInteger(string name, int value) { _ints[name] = value; }
        public int GetInteger(string name) { int v; return _ints.TryGetValue(name, out v) ? v : 0; }
    }
}
