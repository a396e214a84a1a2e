// Stand-in for the Unity engine: Animator. It plays its controller's clips by state name, advances them with
// game time and sends each clip event's message to its GameObject when the play time reaches it.
using System.Linq;

namespace UnityEngine
{
    public partial class Animator : Behaviour
    {
        [SerializeField] RuntimeAnimatorController _controller;
        AnimationClip _clip;
        float _time, _prev;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return _controller; }
            set { _controller = value; _clip = null; }
        }
        public bool isInitialized { get { return isActiveAndEnabled && _controller != null; } }
        public float speed { get; set; } = 1f;
        /// <summary>The state playing now (a stand-in's view for tests).</summary>
        public string currentStateName { get { return _clip != null ? _clip.name : null; } }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            var clip = _controller?.clips.FirstOrDefault(c => c.name == stateName);
            if (clip == null) { Debug.LogWarning("Animator.Play: state " + stateName + " not found"); return; }
            _clip = clip;
            _time = normalizedTime * clip.length;
            _prev = _time - 1e-6f;
        }

        void Update()
        {
            if (_clip == null) return;
            var clip = _clip;
            _time += Time.deltaTime * speed;
            float now = clip.isLooping ? _time : Mathf.Min(_time, clip.length);
            foreach (var evt in clip.events)
                if (evt.time > _prev && evt.time <= now && _clip == clip)
                    gameObject.SendMessage(evt.functionName, evt, SendMessageOptions.DontRequireReceiver);
            _prev = now;
            if (clip.isLooping && _time >= clip.length && _clip == clip) { _time -= clip.length; _prev = -1e-6f; }
        }
    }
}
