// Stand-in for the Unity engine: Animator. Keeps its parameters and one layer of states from its controller;
// each frame it advances the state's time, fires the clip's events as messages at their times, runs the
// state's StateMachineBehaviours, and finishes cross-fades.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class Animator : Behaviour
    {
        class State
        {
            public AnimationClip clip;
            public StateMachineBehaviour[] behaviours;
            public string name { get { return clip.name; } }
        }

        // Serialized, as Unity's: Instantiate copies it, so an instance holds its controller active or not.
        [SerializeField] RuntimeAnimatorController _controller;
        readonly List<State> _states = new List<State>();
        readonly Dictionary<string, object> _params = new Dictionary<string, object>();
        State _cur, _next;
        float _time, _nextTime, _fade, _fadeDuration;
        bool _entered;

        public float speed { get; set; } = 1f;
        public bool isInitialized { get { return isActiveAndEnabled && _controller != null; } }

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return _controller; }
            set
            {
                _controller = value;
                _states.Clear();
                _cur = _next = null;
                if (value == null) return;
                foreach (var s in value.states)
                    _states.Add(new State { clip = s.Key, behaviours = s.Value.Select(b => Instantiate(b)).ToArray() });
                if (_states.Count > 0) Enter(_states[0], 0f);
            }
        }

        /// <summary>An instance starts its controller's states when it is first activated.</summary>
        void Awake() { if (_states.Count == 0 && _controller != null) runtimeAnimatorController = _controller; }

        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name) { h ^= c; h *= 16777619; }
                return (int)h;
            }
        }

        State Find(string name)
        {
            string shortName = name.StartsWith("Base Layer.") ? name.Substring(11) : name;
            var s = _states.FirstOrDefault(x => x.name == shortName);
            if (s == null) Debug.LogWarning("Animator.GotoState: State could not be found: " + name);
            return s;
        }
        State Find(int hash) { return _states.FirstOrDefault(x => StringToHash(x.name) == hash || StringToHash("Base Layer." + x.name) == hash); }

        void Enter(State s, float normalizedTime)
        {
            if (_cur != null && _entered) foreach (var b in _cur.behaviours) b.OnStateExit(this, Info(_cur, _time), 0);
            _cur = s;
            _next = null;
            _time = float.IsInfinity(normalizedTime) ? 0f : normalizedTime * s.clip.length;
            _entered = false;
        }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            var s = Find(stateName);
            if (s == null) return;
            if (s == _cur && float.IsNegativeInfinity(normalizedTime) && _next == null) return;
            // The state changes at once, so GetCurrentAnimatorStateInfo reports the new state
            // straight after Play. Unity applies Play on the animator's next update and reports
            // the old state until then.
            Enter(s, normalizedTime);
        }
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            var s = Find(stateNameHash);
            if (s != null) Enter(s, normalizedTime);
        }

        /// <summary>Fades to the state over a share of the current state's length.</summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration) { CrossFade(stateName, normalizedTransitionDuration, -1, float.NegativeInfinity); }
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer) { CrossFade(stateName, normalizedTransitionDuration, layer, float.NegativeInfinity); }
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset)
        {
            var s = Find(stateName);
            if (s == null) return;
            float duration = normalizedTransitionDuration * (_cur != null ? _cur.clip.length : 0f);
            if (_cur == null || duration <= 0f) { Enter(s, normalizedTimeOffset); return; }
            // While fading, only the current state's behaviours run, and the target's OnStateEnter
            // waits until the fade ends. Unity starts evaluating the target state, and calls its
            // OnStateEnter, on the transition's first frame.
            _next = s;
            _nextTime = float.IsInfinity(normalizedTimeOffset) ? 0f : normalizedTimeOffset * s.clip.length;
            _fade = 0f;
            _fadeDuration = duration;
        }

        public bool IsInTransition(int layerIndex) { return _next != null; }

        static AnimatorStateInfo Info(State s, float time)
        {
            if (s == null) return default(AnimatorStateInfo);
            float len = s.clip.length;
            // Speed is reported as 1 for every state, since the stub keeps no per-state speed.
            // Unity reports the speed set on the state.
            return new AnimatorStateInfo
            {
                fullPathHash = StringToHash("Base Layer." + s.name),
                shortNameHash = StringToHash(s.name),
                normalizedTime = len > 0f ? time / len : 1f,
                length = len,
                speed = 1f,
                loop = s.clip.isLooping
            };
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return Info(_cur, _time); }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return Info(_next, _nextTime); }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return _cur == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = _cur.clip, weight = 1f } };
        }

        /// <summary>
        /// Parameters are only stored, and no transitions read them. An unknown name is created or
        /// read as 0 without the warning Unity logs for a parameter the controller does not
        /// declare.
        /// </summary>
        public void SetFloat(string name, float value) { _params[name] = value; }
        public float GetFloat(string name) { return _params.TryGetValue(name, out var v) && v is float f ? f : 0f; }
        public void SetInteger(string name, int value) { _params[name] = value; }
        public int GetInteger(string name) { return _params.TryGetValue(name, out var v) && v is int i ? i : 0; }

        void Update()
        {
            if (_cur == null) return;
            if (!_entered)
            {
                _entered = true;
                foreach (var b in _cur.behaviours) b.OnStateEnter(this, Info(_cur, _time), 0);
            }
            float dt = Time.deltaTime * speed;
            float prev = _time;
            _time += dt;
            FireEvents(_cur.clip, prev, _time);
            var cur = _cur;
            foreach (var b in cur.behaviours) b.OnStateUpdate(this, Info(cur, _time), 0);
            if (_next != null && _cur == cur)
            {
                _nextTime += dt;
                _fade += dt;
                if (_fade >= _fadeDuration) { var n = _next; float t = _nextTime; Enter(n, 0f); _time = t; }
            }
        }

        /// <summary>Sends each event whose time lies in [from, to) of the clip, every lap of a looping clip.</summary>
        void FireEvents(AnimationClip clip, float from, float to)
        {
            float len = clip.length;
            var events = clip.events;
            if (events.Length == 0 || to <= from) return;
            if (!clip.isLooping || len <= 0f)
            {
                foreach (var e in events) if (e.time >= from && e.time < to) Send(e);
                return;
            }
            for (int lap = (int)Math.Floor(from / len); lap * len < to; lap++)
                foreach (var e in events)
                {
                    float at = lap * len + e.time;
                    if (at >= from && at < to) Send(e);
                }
        }

        void Send(AnimationEvent e)
        {
            foreach (var c in gameObject.GetComponents<MonoBehaviour>())
            {
                var m = Player.FindMessage(c.GetType(), e.functionName);
                if (m == null) continue;
                var p = m.GetParameters();
                object arg = null;
                if (p.Length == 1)
                {
                    Type t = p[0].ParameterType;
                    if (t == typeof(AnimationEvent)) arg = e;
                    else if (t == typeof(string)) arg = e.stringParameter;
                    else if (t == typeof(float)) arg = e.floatParameter;
                    else if (t == typeof(int)) arg = e.intParameter;
                    else arg = e.objectReferenceParameter;
                }
                Player.SendMessageTo(c, e.functionName, arg);
            }
        }
    }
}
