// Stand-in for the Unity engine: AnimationCurve, keys joined by cubic Hermite segments from their
// tangents; before the first key and after the last the end values hold.
using System.Linq;

namespace UnityEngine
{
    public partial class AnimationCurve
    {
        Keyframe[] _keys;
        public AnimationCurve(params Keyframe[] keys) { _keys = keys.OrderBy(k => k.time).ToArray(); }
        public Keyframe[] keys { get { return (Keyframe[])_keys.Clone(); } set { _keys = value.OrderBy(k => k.time).ToArray(); } }
        public int length { get { return _keys.Length; } }

        public float Evaluate(float time)
        {
            if (_keys.Length == 0) return 0f;
            if (time <= _keys[0].time) return _keys[0].value;
            if (time >= _keys[_keys.Length - 1].time) return _keys[_keys.Length - 1].value;
            int i = 1;
            while (_keys[i].time < time) i++;
            Keyframe a = _keys[i - 1], b = _keys[i];
            float dt = b.time - a.time;
            float s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent
                 + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
        }
    }
}
